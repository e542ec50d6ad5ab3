// Part of the game-server stand-in: the rules of the pantry. Stored ingredients can be thrown away,
// and a cell's item can be upgraded into the next level of its chain for that level's parts (from
// the board's storage) and coins; an upgraded grocer is restocked.
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;

namespace Server
{
    internal static class StorageRules
    {
        /// <summary>
        /// Applies a discard or an upgrade; false when the event is neither.
        /// </summary>
        public static bool Apply(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, ProtobufMessage changeEvent, List<string> touchedKeys, out string refusal)
        {
            refusal = null;
            var discard = changeEvent as DiscardIngredientChangeEventMessage;
            var upgrade = changeEvent as UpgradeCellChangeEventMessage;
            if (discard == null && upgrade == null)
            {
                return false;
            }
            ChangeEventRules.Touch(touchedKeys, "Board");
            BoardMessage board = ChangeEventRules.Board(player);
            if (discard != null)
            {
                int stored = ChangeEventRules.Stored(board, discard.itemId);
                refusal = discard.amount <= 0 || discard.amount > stored ? "can't discard " + discard.amount + " of item " + discard.itemId + ", " + stored + " stored" : null;
                if (refusal == null)
                {
                    board.storedItems[discard.itemId] = stored - discard.amount;
                }
                return true;
            }
            ChangeEventRules.Touch(touchedKeys, "UserInfo");
            CellMessage cell;
            AppItemMessage item = board.cells.TryGetValue(upgrade.cellId, out cell) ? ChangeEventRules.Item(content, cell.BaseCell.itemId) : null;
            AppItemMessage upgraded = ChangeEventRules.Item(content, upgrade.upgradedItemId);
            if (item == null || upgraded == null || item.CellBoardItem.upgradeItemId != upgrade.upgradedItemId)
            {
                refusal = "cell " + upgrade.cellId + " does not upgrade into item " + upgrade.upgradedItemId;
                return true;
            }
            refusal = ChangeEventRules.UseParts(player, upgraded.CellBoardItem, () =>
            {
                cell.BaseCell.itemId = upgrade.upgradedItemId;
                GrocerRules.Restock(player, content, upgraded, touchedKeys);
            });
            return true;
        }
    }
}
