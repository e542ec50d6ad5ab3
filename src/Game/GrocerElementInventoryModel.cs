/*
 * Models one grocer shop on the board. It covers the ingredients the shop sells, their stock and
 * restock timers, and the purchase, restock, unlock and upgrade actions on them. Construction
 * loads the shop's item data and upgrade model for the cell. It then builds one GrocerItem for
 * each non-expired ingredient of the shop's grocer type, backed by the user's saved grocer record.
 * Purchase, restock and unlock each run their matching Can check first; only then do they record a
 * change event, spend currency through CurrencyManager, update stock or storage and raise
 * GrocerStorageUpdated. Upgrades go through the cell, which receives this model in both upgrade
 * roles, and CellItemUpgraded then reloads the shop data and raises GrocerModelUpgraded.
 */
using Belsavel.Items;

namespace Belsavel.Game
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    using Belsavel.CellBoard;
    using Belsavel.CellBoard.Boards;
    using Belsavel.Core;
    using Belsavel.Core.ChangeEvents;
    using Belsavel.Core.GameContext;
    using Belsavel.Core.Utils;
    using Belsavel.Currency;
    using Belsavel.Investigation;
    using Belsavel.Investigation.InvestigationPopups;
    using Belsavel.Utils;
    using Belsavel.Events;
    using Belsavel.Game.ChangeEvents;
    using Belsavel.Core.Protobuf;

    /// <summary>
    /// Unity serializes only public or [SerializeField] fields, so the cell id, upgrade model and
    /// upgrade-container flag are left out of the serialized state.
    /// </summary>
    [Serializable]
    public class GrocerElementInventoryModel : ICellBoardItemUpgradeDataSource, ICellBoardItemUpgradeDelegate
    {
        /// <summary>
        /// The shop's item data from the item dictionary. It is null, or has no GrocerItem, when
        /// the id has no grocer data; the guarded getters then report 0 or an empty string.
        /// </summary>
        [SerializeField]
        private AppItemMessage _grocerInventoryItem;

        private bool _shouldShowUpgradeContainer = true;
        private ulong _cellId;
        /// <summary>
        /// Built from the item id in SetupGrocerWithCell, so it is replaced with a new one whenever
        /// the shop is reloaded after an upgrade.
        /// </summary>
        private GrocerUpgradeModel _upgradeModel;

        [SerializeField]
        private List<GrocerItem> _grocerItems;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised with no subscribers and
        /// no null check. Being static, each subscriber hears about every shop and must look at the
        /// model passed in.
        /// </summary>
        public static event Action<GrocerElementInventoryModel> GrocerStorageUpdated = (a) => {};
        public static event Action<GrocerElementInventoryModel> GrocerModelUpgraded = (a) => {};

        public GrocerElementInventoryModel()
        {
            // Every constructor sets -1. This parameterless one sets nothing else, so the cell,
            // upgrade model and item list stay unset.
            this.JiggleItemIndex = -1;
        }

        /// <summary>
        /// Uses the given list instead of the user's grocer record. The setter drops expired items
        /// from that same list, and the list is not sorted.
        /// </summary>
        public GrocerElementInventoryModel(List<GrocerItem> grocerItems, ulong cellId, int itemId)
        {
            this.SetupGrocerWithCell(cellId, itemId);
            this.GrocerItems = grocerItems;
            this.JiggleItemIndex = -1;
        }

        /// <summary>
        /// SetupGrocerItems reads the grocer type from the item that SetupGrocerWithCell loads, so
        /// the two calls must run in this order.
        /// </summary>
        public GrocerElementInventoryModel(ulong cellId, int itemId)
        {
            this.SetupGrocerWithCell(cellId, itemId);
            this.SetupGrocerItems(itemId);
            this.JiggleItemIndex = -1;
        }

        /// <summary>
        /// Orders limited-time items after all others, then by ascending MinLevel, then by
        /// ascending Cost. Example: a normal level-5 item sorts before a limited-time level-1 item,
        /// and two normal level-2 items costing 80 and 40 put the 40 first.
        /// </summary>
        public static int ItemListCompare(GrocerItem x, GrocerItem y)
        {
            if (x.IsLimitedTimeItem && !y.IsLimitedTimeItem) {
                return 1;
            }

            if (!x.IsLimitedTimeItem && y.IsLimitedTimeItem) {
                return -1;
            }

            if (x.MinLevel > y.MinLevel) {
                return 1;
            }
            
            if (x.MinLevel < y.MinLevel) {
                return -1;
            }

            if (x.Cost > y.Cost) {
                return 1;
            }

            return x.Cost < y.Cost ? -1 : 0;
        }

        public ulong CellId
        {
            get { return _cellId; }
        }

        public GrocerUpgradeModel UpgradeModel
        {
            get { return _upgradeModel; }
        }

        public List<GrocerItem> GrocerItems
        {
            get 
            { 
                return _grocerItems; 
            }
            // RemoveAll works on the list passed in, so the caller's list also loses its expired
            // items.
            private set
            {
                _grocerItems = value;
                _grocerItems.RemoveAll(IsExpired);
            }
        }

        public static bool IsExpired(GrocerItem grocerItem)
        {   
            // Expiry is read from the ingredient's cell board item in the item dictionary, looked
            // up again by id on each call.
            var ingredient = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(grocerItem.ItemId);
            return ingredient.CellBoardItem.IsExpired();
        }

        public int MaxStock
        {
            get {
                if (_grocerInventoryItem == null || _grocerInventoryItem.GrocerItem == null)
                {
                    return 0;
                }

                return _grocerInventoryItem.GrocerItem.MaxStock;
            }
        }

        public int GrocerType
        {
            get 
            {
                if (_grocerInventoryItem == null || _grocerInventoryItem.GrocerItem == null)
                {
                    return 0;
                }

                return _grocerInventoryItem.GrocerItem.GrocerType;
            }
        }

        public string GrocerName { get; set; }

        /// <summary>
        /// DisplayOrder and ShopHeaderThumbnail read the grocer data without the null guard that
        /// MaxStock and GrocerType use, so they need a loaded grocer item.
        /// </summary>
        public int DisplayOrder
        {
            get 
            { 
                return _grocerInventoryItem.GrocerItem.DisplayOrder;
            }
        }

        public bool ShouldShowUpgradeContainer
        {
            get 
            { 
                return _shouldShowUpgradeContainer; 
            }
            set
            { 
                _shouldShowUpgradeContainer = value;
            }
        }

        public string NpcThumbnail
        {
            get 
            { 
                if (_grocerInventoryItem == null || _grocerInventoryItem.GrocerItem == null)
                {
                    return string.Empty;
                }

                // The thumbnail comes from the base item of the upgrade chain, so an upgraded shop
                // shows the base shop's NPC image. The result is empty when the base item is not
                // an AppItemMessage.
                var baseItem = ItemUpgradeManager.Instance.BaseItem(_grocerInventoryItem.ItemId) as AppItemMessage;
                if (baseItem == null)
                {
                    return string.Empty;
                }

                return baseItem.GrocerItem.GetNpcThumbFileName();
            }
        }

        public string ShopHeaderThumbnail
        {
            get
            {
                return _grocerInventoryItem.GrocerItem.HeaderThumbnail;
            }
        }

        /// <summary>
        /// Returns the latest LastRestockTime plus Maturity across all items, or 0 for an empty
        /// list. Example: items at (1000, 600) and (1200, 300) give max(1600, 1500) = 1600. An item
        /// never restocked still counts as 0 + Maturity.
        /// </summary>
        public long GetTimeAtFullyRestocked()
        {
            var timeOfRestock = 0L;
            foreach (var item in GrocerItems)
            {
                var itemRestockTime = item.LastRestockTime + item.Maturity;
                if (timeOfRestock < itemRestockTime)
                {
                    timeOfRestock  = itemRestockTime;
                }
            }

            return timeOfRestock;
        }

        public int JiggleItemIndex { get; set; }

        /// <summary>
        /// The cell id and upgrade model are set before the null check, so they are set even when
        /// the item has no grocer data. In that case GrocerName is left unchanged.
        /// </summary>
        private void SetupGrocerWithCell(ulong cellId, int itemId)
        {
            _cellId = cellId;
            _upgradeModel = new GrocerUpgradeModel(itemId);
            _grocerInventoryItem = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(itemId);

            if (_grocerInventoryItem == null || _grocerInventoryItem.GrocerItem == null)
            {
                return;
            }
            GrocerName = _grocerInventoryItem.BaseItem.name;
        }

        /// <summary>
        /// Per-user records are keyed by the base item id, so every upgrade level of a shop shares
        /// one record.
        /// </summary>
        private void SetupGrocerItems(int itemId)
        {
            GrocerItems = new List<GrocerItem>();
            var grocerItemId = ItemUpgradeManager.Instance.BaseItemId(itemId);
            // When no record exists, an empty one is created and stored back into the context
            // model, so later lookups find the same object.
            var userGrocerMessage = GameContextModel<UserGrocerDictionaryMessage, UserGrocerItemDictionary>.Instance[grocerItemId];
            if (userGrocerMessage == null)
            {
                userGrocerMessage = new UserGrocerMessage();
                GameContextModel<UserGrocerDictionaryMessage, UserGrocerItemDictionary>.Instance[grocerItemId] = userGrocerMessage;
            }
            var grocerType = _grocerInventoryItem.GrocerItem.GrocerType;
            foreach (var ingredient in GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.GetIngredientsForGrocer(grocerType))
            {
                var ingredientItemID = ingredient.BaseItem.itemId;
                UserGrocerItemMessage userGrocerItemMessage = null;
                // Each ingredient's record is created and stored before the expiry check, so
                // expired ingredients still get a record but no GrocerItem.
                if (userGrocerMessage.data.ContainsKey(ingredientItemID))
                {
                    userGrocerItemMessage = userGrocerMessage.data[ingredientItemID];
                }
                else
                {
                    userGrocerItemMessage = new UserGrocerItemMessage();
                    userGrocerMessage.data [ingredientItemID] = userGrocerItemMessage;
                }
                
                if (ingredient.CellBoardItem.IsExpired())
                {
                    continue;
                }
                
                var grocerItem = new GrocerItem(ingredient, userGrocerItemMessage);
                GrocerItems.Add(grocerItem);
            }

            // Items are added through the getter, which skips the setter's expiry filter; the
            // check inside the loop does that job instead.
            _grocerItems.Sort(ItemListCompare);
        }

        public bool IsGrocerItemAlreadyUnlocked(GrocerItem grocerItem)
        {
            // An item counts as unlocked when its id is in board storage's purchased set, the same
            // set that UnlockGrocerItem adds to.
            return BoardStorageManager.Instance.Model.IsAlreadyPurchasedItem(grocerItem.ItemId);
        }

        public int GetIngredientQuantityOwned(GrocerItem grocerItem)
        {
            return BoardStorageManager.Instance.GetCurrentSpaceUsedByItem(grocerItem.ItemId);
        }

        public bool IsStorageFullForItem(GrocerItem grocerItem)
        {
            // Storage is tracked per item id by BoardStorageManager. Zero or negative available
            // space counts as full.
            return BoardStorageManager.Instance.GetAvailableSpaceForItem(grocerItem.ItemId) <= 0;
        }

        /// <summary>
        /// Restocking is paid in gems, and its cost covers all MaxStock units; see
        /// GetRestockingCost.
        /// </summary>
        public bool CanAffordRestock(GrocerItem grocerItem)
        {
            if (CurrencyManager.Instance.CheckIfUserCanAfford(grocerItem.GetRestockingCost(MaxStock), CurrencyType.Gem))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives the gem shortfall for the same cost that CanAffordRestock checks.
        /// </summary>
        public int RestockCurrencyMissing(GrocerItem grocerItem)
        {
            return CurrencyManager.Instance.CurrencyMissing(grocerItem.GetRestockingCost(MaxStock), CurrencyType.Gem);
        }

        /// <summary>
        /// Buying a single unit is paid in cash at the item's Cost.
        /// </summary>
        public bool CanAffordPurchase(GrocerItem grocerItem)
        {
            if (CurrencyManager.Instance.CheckIfUserCanAfford(grocerItem.Cost, CurrencyType.Cash))
            {
                return true;
            }

            return false;
        }

        public int PurchaseCurrencyMissing(GrocerItem grocerItem)
        {
            return CurrencyManager.Instance.CurrencyMissing(grocerItem.Cost, CurrencyType.Cash);
        }

        // ********** Unlock functions *********** //
        public bool CanAffordUnlockCash(GrocerItem grocerItem)
        {
            if (CurrencyManager.Instance.CheckIfUserCanAfford(grocerItem.UnlockCost, CurrencyType.Cash))
            {
                return true;
            }

            return false;
        }

        public int UnlockCashCurrencyMissing(GrocerItem grocerItem)
        {
            return CurrencyManager.Instance.CurrencyMissing(grocerItem.UnlockCost, CurrencyType.Cash);
        }

        public bool CanAffordUnlockGem(GrocerItem grocerItem)
        {
            if (CurrencyManager.Instance.CheckIfUserCanAfford(grocerItem.UnlockFavorCost, CurrencyType.Gem))
            {
                return true;
            }

            return false;
        }

        public int UnlockGemCurrencyMissing(GrocerItem grocerItem)
        {
            return CurrencyManager.Instance.CurrencyMissing(grocerItem.UnlockFavorCost, CurrencyType.Gem);
        }

        public bool CanAffordUnlockFood(GrocerItem grocerItem)
        {
            if (CurrencyManager.Instance.CheckIfUserCanAfford(grocerItem.UnlockFoodCost, CurrencyType.Foodlist3))
            {
                return true;
            }
            return false;
        }
        // ********** End Unlock functions *********** //

        public bool CanPurchaseGrocerItem(GrocerItem grocerItem)
        {
            // Rejects, in this order: player level below MinLevel, stock used up, no storage space
            // for the item, and not enough cash.
            if (grocerItem.MinLevel > GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level)
            {
                return false;
            }

            var quanitityToPurchase = MaxStock;
            // While a restock is pending, InventoryUsed reads int.MaxValue, so this check also
            // blocks purchases during the restock wait.
            if (quanitityToPurchase <= grocerItem.InventoryUsed)
            {
                return false;
            }

            var boardStorageManager = BoardStorageManager.Instance;

            if (boardStorageManager.GetAvailableSpaceForItem(grocerItem.ItemId) <= 0)
            {
                return false;
            }

            if (!CanAffordPurchase(grocerItem))
            {
                return false;
            }

            return true;
        }  
        
        /// <summary>
        /// Virtual, so a subclass can replace the whole purchase flow.
        /// </summary>
        public virtual bool PurchaseGrocerItem(GrocerItem grocerItem)
        {
            if (!CanPurchaseGrocerItem(grocerItem))
            {
                return false;
            }
            
            var boardStorageManager = BoardStorageManager.Instance;

            // Storing happens before any event or spend, so full storage returns false with
            // nothing charged or recorded.
            if (!boardStorageManager.StoreBoardItem(grocerItem.ItemId)) 
            {
                return false;
            }

            var eventModel = new PurchaseIngredientChangeEventMessage(_cellId, grocerItem.ItemId, 1);
            ChangeEventController.Instance.AddChangeEvent(eventModel);
            CurrencyManager.Instance.SpendCurrency(grocerItem.Cost, CurrencyType.Cash);
            EventManager.BroadcastEvent(new CollectIngredientEvent(grocerItem.ItemId));
            // A LastRestockTime above 0 means stock ran out earlier. Since CanPurchaseGrocerItem
            // passed, the wait is over, so the stored count and timer are cleared before this unit
            // is counted.
            if (grocerItem.LastRestockTime > 0)
            {
                grocerItem.InventoryUsed = 0;
                grocerItem.LastRestockTime = 0;
            }
            grocerItem.InventoryUsed++;
            // Buying the last unit starts the restock timer. Example: with MaxStock 3, the third
            // purchase makes InventoryUsed 3 and sets LastRestockTime to Now; InventoryUsed then
            // reads int.MaxValue until Maturity has passed.
            if (grocerItem.InventoryUsed >= MaxStock)
            {
                grocerItem.LastRestockTime = TimeUtils.Now;
            }

            GrocerStorageUpdated(this);

            return true;
        }

        /// <summary>
        /// A restock can be bought only when no stock is left. That includes the pending-restock
        /// state, where InventoryUsed reads int.MaxValue and MaxStock minus it is negative.
        /// </summary>
        public bool CanPurchaseRestockGrocerItem(GrocerItem grocerItem)
        {
            if (MaxStock - grocerItem.InventoryUsed > 0)
            {
                return false;
            }

            if (!CanAffordRestock(grocerItem))
            {
                return false;
            }

            return true;
        }

        public bool PurchaseRestockGrocerItem(GrocerItem grocerItem)
        {
            if (!CanPurchaseRestockGrocerItem(grocerItem))
            {
                return false;
            }
            
            // register change event
            var eventModel = new PurchaseIngredientSpeedUpChangeEventMessage(_cellId, grocerItem.ItemId, grocerItem.GetRestockingCost(this.MaxStock));
            // The event carries the gem cost worked out from the restock time left at this moment.
            ChangeEventController.Instance.AddChangeEvent(eventModel);
            
            CurrencyManager.Instance.SpendCurrency(grocerItem.GetRestockingCost(this.MaxStock), CurrencyType.Gem);
            // Clearing both the count and the timer returns the item to full stock at once,
            // without waiting for Maturity.
            grocerItem.InventoryUsed = 0;
            grocerItem.LastRestockTime = 0;
            GrocerStorageUpdated(this);

            // Broadcast gain item event
            EventManager.BroadcastEvent(new GainItemEvent(grocerItem.ItemId, 1));

            return true;
        }

        /// <summary>
        /// Clears every item's count and timer. CellItemWillUpgrade calls it so all items are at
        /// full stock when the upgrade happens.
        /// </summary>
        private void RestockAllItems()
        {
            for(int i = 0; i < GrocerItems.Count; i++)
            {
                GrocerItem item = GrocerItems[i];
                item.InventoryUsed = 0;
                item.LastRestockTime = 0;
            }
        }

        // ***************** Unlock Grocer Item functions ******************** //
        public bool CanUnlockGrocerItem(GrocerItem grocerItem)
        {
            // Checks, in order: the item is not yet purchased in board storage, then the player
            // has enough cash, gems and Foodlist3 for the three unlock costs. UnlockGrocerItem
            // spends all three together.
            if (IsGrocerItemAlreadyUnlocked(grocerItem))
            {
                return false;
            }

            if (!CanAffordUnlockCash(grocerItem))
            {
                return false;
            }

            if (!CanAffordUnlockGem(grocerItem))
            {
                return false;
            }

            if (!CanAffordUnlockFood(grocerItem))
            {
                return false;
            }

            return true;
        }

        public bool UnlockGrocerItem(GrocerItem grocerItem)
        {
            if (!CanUnlockGrocerItem(grocerItem))
            {
                return false;
            }

            // register change event
            var eventModel = new UnlockIngredientChangeEventMessage(_cellId, grocerItem.ItemId);
            ChangeEventController.Instance.AddChangeEvent(eventModel);

            // set unlocked
            BoardStorageManager.Instance.Model.AddPurchasedItem(grocerItem.ItemId);

            // Pay for it
            CurrencyManager.Instance.SpendCurrency(grocerItem.UnlockCost, CurrencyType.Cash);
            CurrencyManager.Instance.SpendCurrency(grocerItem.UnlockFavorCost, CurrencyType.Gem);
            CurrencyManager.Instance.SpendCurrency(grocerItem.UnlockFoodCost, CurrencyType.Foodlist3);

            // give rewarded ingredients for free
            BoardStorageManager.Instance.StoreBoardItem(grocerItem.ItemId, GameContextModel<AppConstantsMessage, AppConstants>.Instance.NumRewardedIngredient, false, true);

            GrocerStorageUpdated(this);

            EventManager.BroadcastEvent(new PurchaseItemEvent(grocerItem.ItemId));

            return true;
        }

        // ************************ Upgrade GrocerModel functions ********************* //
        public bool CanUpgrade(Cell cell)
        {
            // The answer depends only on the upgrade model: it must have an upgrade, that upgrade
            // must be unlocked, and no parts may be needed.
            return _upgradeModel.HasUpgrade && _upgradeModel.IsUpgradeUnlocked && !_upgradeModel.NeedsParts;
        }          

        public int UpgradedItemId(Cell cell)
        {
            // The item id of the upgrade target, which is also sent in the upgrade change event.
            return _upgradeModel.UpgradedItem.BaseItem.itemId;
        }

        public void CellItemWillUpgrade(Cell cell)
        {
            // Uses up the parts, records the upgrade with the target item id, then restocks every
            // item.
            _upgradeModel.UseAllParts();

            var eventModel = new UpgradeCellChangeEventMessage(cell.CellId, this.UpgradedItemId(cell));
            ChangeEventController.Instance.AddChangeEvent(eventModel);
            RestockAllItems();
        }

        public void CellItemUpgraded(Cell cell)
        {
            // Reloads the item data, name and a new upgrade model from the cell's current base
            // item id. The GrocerItems list is not rebuilt.
            SetupGrocerWithCell(cell.CellId, cell.CellInfo.BaseCell.itemId);

            GrocerModelUpgraded(this);
        }

        public void UpgradeCellItem()
        {
            var cell = CellRegistry.Instance.GetCellById(this._cellId);
            // Passes this model for both arguments, since it implements both the data source and
            // the delegate interfaces that Cell.Upgrade takes.
            cell.Upgrade(this, this);
        }

        public List<AppScheduleLocalNotification> GetRestockingNotifications()
        {
            // Stays empty when no item is waiting on a restock.
            var notificationList = new List<AppScheduleLocalNotification>();

            foreach (var grocerItem in this.GrocerItems)
            {
                // Only items still waiting on a restock get a notification. The remaining time is
                // cast to int.
                if (grocerItem.GetTimeUntilRestock() > 0)
                {
                    notificationList.Add(new AppScheduleLocalNotification(AppScheduleLocalNotificationType.RESTOCKING_COMPLETE, LocalNotificationCategory.kGrocer, (int) grocerItem.GetTimeUntilRestock(), grocerItem.ItemId, AppNotificationStringKeys.kGrocerItemRestocked, new object[] { grocerItem.name }));
                }
            }

            return notificationList;
        }
    }
}
