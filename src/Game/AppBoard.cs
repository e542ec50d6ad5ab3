using System.Linq;
using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.Items;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's board with the game's cells, from the "Board" key.
    /// </summary>
    public class AppBoard : GameContextModel<BoardMessage, AppBoard>
    {
        /// <summary>
        /// The cell with the id; null when the board has none.
        /// </summary>
        public AppCellMessage GetCellById(ulong cellId)
        {
            CellMessage cell;
            return Data != null && Data.cells.TryGetValue(cellId, out cell) ? cell as AppCellMessage : null;
        }

        /// <summary>
        /// The cells whose item is an appliance.
        /// </summary>
        public AppCellMessage[] GetApplianceCells()
        {
            if (Data == null)
            {
                return new AppCellMessage[0];
            }
            return Data.cells.Values.OfType<AppCellMessage>().Where(cell =>
            {
                var item = CellBoardItemList.Instance.LoadById(cell.BaseCell.itemId) as AppItemMessage;
                return item != null && item.IsAppliance;
            }).ToArray();
        }
    }
}
