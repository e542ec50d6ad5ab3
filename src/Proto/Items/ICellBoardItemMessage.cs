using System;

namespace Belsavel.Items
{
    /// <summary>
    /// An item message with the data of an item placed on the cell board: costs, levels, category.
    /// </summary>
    public interface ICellBoardItemMessage
    {
        CellBoardItemMessage CellBoardItem { get; }

        /// <summary>
        /// The player can't pay the item's price: offers the currency that is missing; onComplete
        /// runs once it has been bought.
        /// </summary>
        void OutOfCurrency(Action onComplete);
    }
}
