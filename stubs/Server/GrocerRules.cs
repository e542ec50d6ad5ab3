// Part of the game-server stand-in: the rules of the grocers. A built grocer sells the ingredients
// of its type at their price, up to its level's MaxStock of each; the last one sold starts the
// ingredient's restock (BuildMaturity seconds), which gems skip. An ingredient can be unlocked ahead
// of its level for its coin, gem and food list prices, which stores NumRewardedIngredient of it.
// The stock is kept in "UserGrocerItems" under the grocer's base item, so it outlives upgrades.
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;

namespace Server
{
    internal static class GrocerRules
    {
        private const string kGrocersKey = "UserGrocerItems";

        /// <summary>
        /// Applies a purchase, restock or unlock of an ingredient; false when the event is none of them.
        /// </summary>
        public static bool Apply(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, ProtobufMessage changeEvent, List<string> touchedKeys, out string refusal)
        {
            refusal = null;
            var purchase = changeEvent as PurchaseIngredientChangeEventMessage;
            var restock = changeEvent as PurchaseIngredientSpeedUpChangeEventMessage;
            var unlock = changeEvent as UnlockIngredientChangeEventMessage;
            if (purchase == null && restock == null && unlock == null)
            {
                return false;
            }
            foreach (string key in new[] { kGrocersKey, "UserInfo", "Board" })
            {
                ChangeEventRules.Touch(touchedKeys, key);
            }
            ulong cellId = purchase != null ? purchase.cellId : restock != null ? restock.cellId : unlock.cellId;
            int itemId = purchase != null ? purchase.itemId : restock != null ? restock.itemId : unlock.itemId;
            BoardMessage board = ChangeEventRules.Board(player);
            CellMessage cell;
            AppItemMessage grocer = board.cells.TryGetValue(cellId, out cell) && cell.BaseCell.IsReady() ? ChangeEventRules.Item(content, cell.BaseCell.itemId) : null;
            AppItemMessage ingredient = ChangeEventRules.Item(content, itemId);
            if (grocer == null || grocer.GrocerItem == null || ingredient == null || !ingredient.IsIngredientForGrocer(grocer.GrocerItem.GrocerType))
            {
                refusal = "cell " + cellId + " is no built grocer of item " + itemId;
                return true;
            }
            AppUserInfoMessage user = ChangeEventRules.UserInfo(player);
            UserGrocerItemMessage stock = Stock(player, content, grocer.ItemId, itemId);
            long time = ((IChangeEvent)changeEvent).ChangeEventMessage.time;
            // As the game reads it: none left while restocking, all of it once the restock is over.
            int used = stock.lastRestockTime == 0 ? stock.inventoryUsed : stock.lastRestockTime + ingredient.IngredientItem.BuildMaturity > time ? int.MaxValue : 0;
            int maxStock = grocer.GrocerItem.MaxStock;
            if (purchase != null)
            {
                refusal = ingredient.MinLevel > user.Level ? "item " + itemId + " needs level " + ingredient.MinLevel
                    : purchase.quantity <= 0 || used > maxStock - purchase.quantity ? "the grocer has no " + purchase.quantity + " of item " + itemId + " left"
                    : Room(board, content, ingredient) < purchase.quantity ? "no room in storage for item " + itemId
                    : ChangeEventRules.Spend(player, ingredient.CellBoardItem.sellingPrice * purchase.quantity, CurrencyType.Coins, () =>
                    {
                        board.storedItems[itemId] = ChangeEventRules.Stored(board, itemId) + purchase.quantity;
                        stock.inventoryUsed = used + purchase.quantity;
                        stock.lastRestockTime = stock.inventoryUsed >= maxStock ? time : 0;
                    });
            }
            else if (restock != null)
            {
                refusal = used < maxStock ? "the grocer has item " + itemId + " left"
                    : ChangeEventRules.Spend(player, restock.gemCost, CurrencyType.Gems, () => Clear(stock));
            }
            else
            {
                refusal = user.UnlockedItems.Contains(itemId.ToString()) ? "item " + itemId + " is unlocked already"
                    : user.Coins < ingredient.UnlockCost || user.Gems < ingredient.UnlockFavorCost || user.Foodlist3 < ingredient.UnlockFoodCost
                        ? "costs " + ingredient.UnlockCost + " coins, " + ingredient.UnlockFavorCost + " gems and " + ingredient.UnlockFoodCost + " food lists"
                    : null;
                if (refusal == null)
                {
                    user.Coins -= ingredient.UnlockCost;
                    user.Gems -= ingredient.UnlockFavorCost;
                    user.Foodlist3 -= ingredient.UnlockFoodCost;
                    user.UnlockedItems.Add(itemId.ToString());
                    board.storedItems[itemId] = ChangeEventRules.Stored(board, itemId) + ((AppConstantsMessage)content["AppConstants"]).NumRewardedIngredient;
                }
            }
            return true;
        }

        /// <summary>
        /// An upgraded grocer opens with every ingredient in stock.
        /// </summary>
        public static void Restock(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, AppItemMessage item, List<string> touchedKeys)
        {
            UserGrocerMessage grocer;
            if (item.GrocerItem != null && Grocers(player).data.TryGetValue(BaseItemId(content, item.ItemId), out grocer))
            {
                ChangeEventRules.Touch(touchedKeys, kGrocersKey);
                foreach (UserGrocerItemMessage stock in grocer.data.Values)
                {
                    Clear(stock);
                }
            }
        }

        private static void Clear(UserGrocerItemMessage stock)
        {
            stock.inventoryUsed = 0;
            stock.lastRestockTime = 0;
        }

        private static UserGrocerDictionaryMessage Grocers(Dictionary<string, ProtobufMessage> player)
        {
            ProtobufMessage message;
            if (!player.TryGetValue(kGrocersKey, out message))
            {
                player[kGrocersKey] = message = new UserGrocerDictionaryMessage();
            }
            return (UserGrocerDictionaryMessage)message;
        }

        private static UserGrocerItemMessage Stock(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, int grocerItemId, int itemId)
        {
            int baseItemId = BaseItemId(content, grocerItemId);
            UserGrocerDictionaryMessage grocers = Grocers(player);
            UserGrocerMessage grocer;
            if (!grocers.data.TryGetValue(baseItemId, out grocer))
            {
                grocers.data[baseItemId] = grocer = new UserGrocerMessage();
            }
            UserGrocerItemMessage stock;
            if (!grocer.data.TryGetValue(itemId, out stock))
            {
                grocer.data[itemId] = stock = new UserGrocerItemMessage();
            }
            return stock;
        }

        /// <summary>
        /// The first item of the upgrade chain that leads to the item.
        /// </summary>
        private static int BaseItemId(Dictionary<string, ProtobufMessage> content, int itemId)
        {
            var items = ((ItemDictionaryMessage)content["Items"]).data.Values;
            ItemMessage previous;
            while ((previous = items.FirstOrDefault(item => item.CellBoardItem != null && item.CellBoardItem.upgradeItemId == itemId)) != null)
            {
                itemId = previous.BaseItem.itemId;
            }
            return itemId;
        }

        /// <summary>
        /// The room left in the storage of the ingredient (by its kind in "BoardStorageTypeMap"): the
        /// capacity of the board's storage cell of that type less what its items fill; the
        /// unlimited type 0 has no limit.
        /// </summary>
        private static int Room(BoardMessage board, Dictionary<string, ProtobufMessage> content, AppItemMessage ingredient)
        {
            var types = ((StringToIntDictionaryMessage)content["BoardStorageTypeMap"]).data;
            System.Func<int, int> typeOf = itemId =>
            {
                AppItemMessage item = ChangeEventRules.Item(content, itemId);
                return item == null ? 0 : types.GetValueOrDefault(item.IsIngredient ? "Ingredient" : item.IsConstructablePart ? "ConstructablePart" : "");
            };
            int type = typeOf(ingredient.ItemId);
            if (type == 0)
            {
                return int.MaxValue;
            }
            AppItemMessage storage = board.cells.Values.Select(cell => ChangeEventRules.Item(content, cell.BaseCell.itemId))
                .FirstOrDefault(item => item != null && item.CellBoardItem.storage != null && item.CellBoardItem.subCategory == type);
            int filled = board.storedItems.Where(stored => typeOf(stored.Key) == type).Sum(stored => stored.Value);
            return storage == null ? 0 : storage.CellBoardItem.storage.capacity - filled;
        }
    }
}
