using System.Linq;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The player's board, from the "Board" key.
    /// </summary>
    public class SharedBoard : GameContextModel<BoardMessage, SharedBoard>
    {
        public UserExpansionDictionaryMessage UserExpansions
        {
            get { return Data.userExpansions; }
        }

        /// <summary>
        /// The cell with the id; null when the board has none.
        /// </summary>
        public CellMessage GetCellById(ulong cellId)
        {
            CellMessage cell;
            return Data != null && Data.cells.TryGetValue(cellId, out cell) ? cell : null;
        }

        public CellMessage[] GetCellsWithItemId(int itemId)
        {
            return Data == null ? new CellMessage[0] : Data.cells.Values.Where(cell => cell.BaseCell.itemId == itemId).ToArray();
        }

        /// <summary>
        /// The cells whose item is of the same upgrade chain as the item (ItemUpgradeManager).
        /// </summary>
        public CellMessage[] GetCellsWithBaseItemId(int itemId)
        {
            int baseItemId = ItemUpgradeManager.Instance.BaseItemId(itemId);
            return Data == null ? new CellMessage[0] : Data.cells.Values.Where(cell => ItemUpgradeManager.Instance.BaseItemId(cell.BaseCell.itemId) == baseItemId).ToArray();
        }

        /// <summary>
        /// Takes the cell out of the board's data, as the server does for a cell stored or sold.
        /// </summary>
        internal void RemoveCell(ulong cellId)
        {
            if (Data != null)
            {
                Data.cells.Remove(cellId);
            }
        }
    }
}
