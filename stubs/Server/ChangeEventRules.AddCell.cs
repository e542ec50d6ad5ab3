// Part of the game-server stand-in: the rule of a new cell placed on the board, from the board's
// storage or bought at its item's price.
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Game;

namespace Server
{
    public static partial class ChangeEventRules
    {
        /// <summary>
        /// Refused when the cell id or the square is taken, the item is not placed on the board,
        /// none is stored (from storage) or the balance is short; else the cell is added, less one
        /// stored or the price.
        /// </summary>
        private static string AddCell(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, AddCellChangeEventMessage add, List<string> touchedKeys)
        {
            Touch(touchedKeys, kUserInfoKey);
            Touch(touchedKeys, kBoardKey);
            BoardMessage board = Board(player);
            AppItemMessage item = Item(content, add.itemId);
            if (board == null || item == null)
            {
                return "no item " + add.itemId + " to place";
            }
            if (add.cellId == 0 || board.cells.ContainsKey(add.cellId))
            {
                return "the cell id " + add.cellId + " is taken";
            }
            if (board.cells.Values.Any(other => other.BaseCell.x == add.x && other.BaseCell.y == add.y))
            {
                return "the square " + add.x + "," + add.y + " is taken";
            }
            var cell = new AppCellMessage { BaseCell = new BaseCellMessage { cellId = add.cellId, itemId = add.itemId, x = add.x, y = add.y, orientation = add.orientation } };
            if (!add.fromStorage)
            {
                return Spend(player, item.CurrencyCost, item.CostCurrency, () => board.cells[add.cellId] = cell);
            }
            int stored = Stored(board, add.itemId);
            if (stored <= 0)
            {
                return "no item " + add.itemId + " in storage";
            }
            board.storedItems[add.itemId] = stored - 1;
            board.cells[add.cellId] = cell;
            return null;
        }
    }
}
