/*
 * Records one grocer shop's cell, its current and base item ids, and its display position. The
 * unlocked property checks the board on every read and is true only while that cell exists and is
 * ready.
 */
namespace Belsavel.Game
{
    using Belsavel.CellBoard;
    using Belsavel.CellBoard.Boards;
    using Belsavel.Core;

    public class GrocerOrderEntry
    {
        public int displayOrder;
        public ulong cellId;
        public int itemId;
        public int baseItemId;

        public GrocerOrderEntry(ulong cellId, int itemId, int baseItemId, int displayOrder)
        {
            this.cellId = cellId;
            this.itemId = itemId;
            this.baseItemId = baseItemId;
            this.displayOrder = displayOrder;
        }

        public bool unlocked
        {
            get 
            {
                var cell = GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellById(cellId);
                return cell != null && cell.BaseCell.IsReady();
            }
        }
    }
}
