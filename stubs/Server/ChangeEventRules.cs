// Part of the game-server stand-in: the rules by which the server applies a change event to the
// player's data. A rule checks everything first and changes nothing when it refuses; the keys it
// reads are sent back either way, so a refused event brings the client back to the server's data.
// Only the rules that the game's models need so far are here; each later feature adds its own.
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Crafting;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using Belsavel.Rewards;

namespace Server
{
    public static partial class ChangeEventRules
    {
        private const string kUserInfoKey = "UserInfo";
        private const string kBoardKey = "Board";
        private const string kItemsKey = "Items";
        private const int kOrientationCount = 4;

        /// <summary>
        /// Applies the event to the player's data; null when applied, else why it was refused. The
        /// keys the rule reads are added to touchedKeys. The content holds the items' data.
        /// </summary>
        public static string Apply(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, ProtobufMessage changeEvent, List<string> touchedKeys)
        {
            var fertilize = changeEvent as FertilizeBuildingChangeEventMessage;
            if (fertilize != null)
            {
                Touch(touchedKeys, kUserInfoKey);
                Touch(touchedKeys, kBoardKey);
                BaseCellMessage cell = Cell(player, fertilize.cellId);
                if (cell == null || !cell.IsBeingBuilt())
                {
                    return "cell " + fertilize.cellId + " is not being built";
                }
                return Spend(player, fertilize.gems, CurrencyType.Gems, () => cell.startTime = TimeUtils.Now);
            }

            var buyAll = changeEvent as BuyAllItemsChangeEventMessage;
            if (buyAll != null)
            {
                Touch(touchedKeys, kUserInfoKey);
                Touch(touchedKeys, kBoardKey);
                BoardMessage board = Board(player);
                if (board == null || buyAll.coins < 0 || (buyAll.parts != null && buyAll.parts.Values.Any(count => count < 0)))
                {
                    return board == null ? "no board" : "a negative quantity";
                }
                // The gems buy the missing parts, which go to the board's storage, and the coins.
                return Spend(player, buyAll.gemCost, CurrencyType.Gems, () =>
                {
                    foreach (var part in buyAll.parts ?? new Dictionary<int, int>())
                    {
                        board.storedItems[part.Key] = Stored(board, part.Key) + part.Value;
                    }
                    UserInfo(player).Coins += buyAll.coins;
                });
            }

            var simulation = changeEvent as FastSimulationChangeEventMessage;
            if (simulation != null)
            {
                Touch(touchedKeys, kUserInfoKey);
                AppUserInfoMessage user = UserInfo(player);
                if (user == null || simulation.cashEarned < 0)
                {
                    return user == null ? "no user info" : "negative cash";
                }
                // The servings sold were paid by their ServeFood events; this only records the time.
                user.lastFastSimulationTime = simulation.ChangeEventMessage.time;
                return null;
            }

            // A serving earns its share of the craft's coins; the game adds them to its balance
            // when the customer pays (or the fast simulation ends), so UserInfo is not sent back.
            var serve = changeEvent as ServeFoodChangeEventMessage;
            if (serve != null)
            {
                Touch(touchedKeys, kBoardKey);
                BaseCellMessage counter = Cell(player, serve.cellId);
                CraftMessage craft;
                if (counter == null || counter.servings <= 0 || !((CraftDictionaryMessage)content["Crafts"]).data.TryGetValue(counter.craftId, out craft))
                {
                    return "no food on cell " + serve.cellId;
                }
                UserInfo(player).Coins += craft.BaseCraft.product.coins / craft.BaseCraft.product.quantity;
                if (--counter.servings == 0)
                {
                    counter.craftId = 0;
                }
                return null;
            }

            string boardRefusal;
            if (ApplyBoardRule(player, content, changeEvent, touchedKeys, out boardRefusal)
                || OrderBoardRules.Apply(player, content, changeEvent, touchedKeys, out boardRefusal)
                || TimedOrderSetRules.Apply(player, content, changeEvent, touchedKeys, out boardRefusal)
                || GrocerRules.Apply(player, content, changeEvent, touchedKeys, out boardRefusal)
                || StorageRules.Apply(player, content, changeEvent, touchedKeys, out boardRefusal)
                || CookingRules.Apply(player, content, changeEvent, touchedKeys, out boardRefusal))
            {
                return boardRefusal;
            }

            return "no rule for " + changeEvent.GetType().Name + " yet";
        }

        /// <summary>
        /// The rules of the board's cells: add, move (and turn), store, sell, build and the tap that
        /// ends a building. False when the event is none of them.
        /// </summary>
        private static bool ApplyBoardRule(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, ProtobufMessage changeEvent, List<string> touchedKeys, out string refusal)
        {
            refusal = null;
            BoardMessage board = Board(player);

            var add = changeEvent as AddCellChangeEventMessage;
            if (add != null)
            {
                refusal = AddCell(player, content, add, touchedKeys);
                return true;
            }

            var move = changeEvent as MoveCellChangeEventMessage;
            if (move != null)
            {
                Touch(touchedKeys, kBoardKey);
                BaseCellMessage cell = Cell(player, move.cellId);
                if (cell == null)
                {
                    refusal = "no cell " + move.cellId;
                }
                else if (move.orientation < 0 || move.orientation >= kOrientationCount)
                {
                    refusal = "no orientation " + move.orientation;
                }
                else if (board.cells.Values.Any(other => other.BaseCell != cell && other.BaseCell.x == move.x && other.BaseCell.y == move.y))
                {
                    refusal = "the square " + move.x + "," + move.y + " is taken";
                }
                else
                {
                    cell.x = move.x;
                    cell.y = move.y;
                    cell.orientation = move.orientation;
                }
                return true;
            }

            var store = changeEvent as StoreCellChangeEventMessage;
            if (store != null)
            {
                Touch(touchedKeys, kBoardKey);
                BaseCellMessage cell = Cell(player, store.cellId);
                AppItemMessage item = cell == null ? null : Item(content, cell.itemId);
                if (item == null || item.IsDefault || !cell.IsReady())
                {
                    refusal = "cell " + store.cellId + " can't be stored";
                    return true;
                }
                board.cells.Remove(store.cellId);
                board.storedItems[cell.itemId] = Stored(board, cell.itemId) + 1;
                return true;
            }

            var sell = changeEvent as SellCellChangeEventMessage;
            if (sell != null)
            {
                Touch(touchedKeys, kUserInfoKey);
                Touch(touchedKeys, kBoardKey);
                BaseCellMessage cell = Cell(player, sell.cellId);
                AppItemMessage item = cell == null ? null : Item(content, cell.itemId);
                AppUserInfoMessage user = UserInfo(player);
                if (item == null || item.IsDefault || item.CellBoardItem.sellingPrice <= 0 || user == null)
                {
                    refusal = "cell " + sell.cellId + " can't be sold";
                    return true;
                }
                board.cells.Remove(sell.cellId);
                user.Coins += item.CellBoardItem.sellingPrice;
                return true;
            }

            var build = changeEvent as BuildConstructableChangeEventMessage;
            if (build != null)
            {
                Touch(touchedKeys, kUserInfoKey);
                Touch(touchedKeys, kBoardKey);
                BaseCellMessage cell = Cell(player, build.cellId);
                AppItemMessage item = cell == null ? null : Item(content, cell.itemId);
                if (item == null || !cell.IsUnderConstruction())
                {
                    refusal = "cell " + build.cellId + " is not under construction";
                    return true;
                }
                // The building time starts; once built it waits for a tap.
                refusal = UseParts(player, item.CellBoardItem, () =>
                {
                    cell.SetIsConstructable(false);
                    cell.startTime = TimeUtils.Now + item.CellBoardItem.buildMaturity;
                    ((AppCellMessage)board.cells[build.cellId]).needsTap = true;
                });
                return true;
            }

            var tap = changeEvent as TapOnConstructedCellChangeEventMessage;
            if (tap != null)
            {
                Touch(touchedKeys, kBoardKey);
                BaseCellMessage cell = Cell(player, tap.cellId);
                var appCell = cell == null ? null : board.cells[tap.cellId] as AppCellMessage;
                if (appCell == null || cell.itemId != tap.itemId || !cell.IsReady() || !appCell.needsTap)
                {
                    refusal = "cell " + tap.cellId + " does not wait for a tap";
                    return true;
                }
                appCell.needsTap = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the item's parts from the board's storage and its cost in coins, then runs apply;
        /// refused when a part is short in storage or the coins are.
        /// </summary>
        internal static string UseParts(Dictionary<string, ProtobufMessage> player, CellBoardItemMessage item, Action apply)
        {
            BoardMessage board = Board(player);
            var missing = item.parts.FirstOrDefault(part => Stored(board, part.itemId) < part.quantity);
            if (missing != null)
            {
                return "needs " + missing.quantity + " of item " + missing.itemId + " in storage";
            }
            return Spend(player, item.cost, CurrencyType.Coins, () =>
            {
                foreach (var part in item.parts)
                {
                    board.storedItems[part.itemId] = Stored(board, part.itemId) - part.quantity;
                }
                apply();
            });
        }

        /// <summary>
        /// Takes amount of the currency and then runs apply; refused when the balance is short.
        /// </summary>
        internal static string Spend(Dictionary<string, ProtobufMessage> player, int amount, CurrencyType currency, Action apply)
        {
            AppUserInfoMessage user = UserInfo(player);
            if (user == null)
            {
                return "no user info";
            }
            if (amount < 0)
            {
                return "a negative price";
            }
            int balance = Balance(user, currency);
            if (balance < amount)
            {
                return "costs " + amount + " " + currency + ", the balance is " + balance;
            }
            SetBalance(user, currency, balance - amount);
            apply();
            return null;
        }

        /// <summary>
        /// Gives the player what the reward describes: coins, gems, items into the board's storage,
        /// and experience, raising the level (more than once if need be) as the experience reaches
        /// the next level's start in the "LevelSchedule" content.
        /// </summary>
        internal static void GrantReward(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, IRewardDescriptor reward)
        {
            AppUserInfoMessage user = UserInfo(player);
            user.Coins += reward.Cash;
            user.Gems += reward.FavorPoints;
            user.Experience += reward.Experience;
            ProtobufMessage message;
            var schedule = content.TryGetValue("LevelSchedule", out message) ? (LevelScheduleMessage)message : new LevelScheduleMessage();
            while (user.Level < schedule.levelExperience.Count && user.Experience >= schedule.levelExperience[user.Level])
            {
                user.Level++;
            }
            if (reward.ItemQuantity > 0 && Item(content, reward.ItemId) != null)
            {
                BoardMessage board = Board(player);
                board.storedItems[reward.ItemId] = Stored(board, reward.ItemId) + reward.ItemQuantity;
            }
        }

        private static int Balance(AppUserInfoMessage user, CurrencyType currency)
        {
            switch (currency)
            {
                case CurrencyType.Coins: return user.Coins;
                case CurrencyType.Gems: return user.Gems;
                default: return user.Foodlist3;
            }
        }

        private static void SetBalance(AppUserInfoMessage user, CurrencyType currency, int balance)
        {
            switch (currency)
            {
                case CurrencyType.Coins: user.Coins = balance; break;
                case CurrencyType.Gems: user.Gems = balance; break;
                default: user.Foodlist3 = balance; break;
            }
        }

        internal static AppUserInfoMessage UserInfo(Dictionary<string, ProtobufMessage> player)
        {
            ProtobufMessage message;
            return player.TryGetValue(kUserInfoKey, out message) ? message as AppUserInfoMessage : null;
        }

        private static BaseCellMessage Cell(Dictionary<string, ProtobufMessage> player, ulong cellId)
        {
            CellMessage cell;
            BoardMessage board = Board(player);
            return board != null && board.cells.TryGetValue(cellId, out cell) ? cell.BaseCell : null;
        }

        internal static BoardMessage Board(Dictionary<string, ProtobufMessage> player)
        {
            ProtobufMessage message;
            return player.TryGetValue(kBoardKey, out message) ? message as BoardMessage : null;
        }

        internal static int Stored(BoardMessage board, int itemId)
        {
            int count;
            return board.storedItems.TryGetValue(itemId, out count) ? count : 0;
        }

        /// <summary>
        /// The item from the content; null when unknown or not placed on the board.
        /// </summary>
        internal static AppItemMessage Item(Dictionary<string, ProtobufMessage> content, int itemId)
        {
            ProtobufMessage message;
            ItemMessage item;
            var items = content.TryGetValue(kItemsKey, out message) ? message as ItemDictionaryMessage : null;
            var appItem = items != null && items.data.TryGetValue(itemId, out item) ? item as AppItemMessage : null;
            return appItem != null && appItem.CellBoardItem != null ? appItem : null;
        }

        internal static void Touch(List<string> touchedKeys, string key)
        {
            if (!touchedKeys.Contains(key))
            {
                touchedKeys.Add(key);
            }
        }
    }
}
