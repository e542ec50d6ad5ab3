using System;

namespace Belsavel.Crafting
{
    /// <summary>
    /// The crafting of the board's appliance cells. OnCellCraftStarted tells the cell id and the
    /// craft id of a craft that a cell has started.
    /// </summary>
    public class CraftModel
    {
        public static event Action<ulong, int> OnCellCraftStarted = delegate { };
    }
}
