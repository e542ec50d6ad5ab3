/*
 * Backs a storage cell's view model. It lists the ingredients and constructable parts held in this
 * storage type and in the infinite storage, orders them for display, and totals the pantry
 * contents for capacity and discard checks. It also drives upgrades of the storage cell. Item
 * metadata is fetched by id from the item dictionary context. OnItemListChanged builds the grocer
 * and appliance lookups that GetMoreItemId consults, and OnStorageChanged rebuilds _storageItems,
 * which the thumbnail, name and count members then read. Upgrade state lives in an
 * ItemUpgradeModel that SetupModel replaces for each item id, including after an upgrade
 * completes.
 */
namespace Belsavel.Game
{

using System.Collections.Generic;
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Items;

public class AppStorageModel : StorageModel, ICellBoardItemUpgradeDataSource, ICellBoardItemUpgradeDelegate
{
    /// <summary>
    /// Storage type id whose items are merged into this model's list but are never counted toward
    /// CurrentStorageCount and cannot be discarded.
    /// </summary>
    public const int kInfiniteStorageId = 0;
    /// <summary>
    /// Only items whose storage type is this id, and which are not expired, add to
    /// CurrentStorageCount.
    /// </summary>
    public const int kPantryStorageId = 1;

    public AppStorageModel (int storageTypeId, ulong cellId, int itemId) : base(storageTypeId, cellId, itemId)
    {
        // Creates _upgradeModel, which every upgrade property and method reads.
        SetupModel(storageTypeId, cellId, itemId);
    }
    #region private_data
    /// <summary>
    /// Keyed by grocer type; each value is the base item of the upgrade chain of the first grocer
    /// item seen for that type.
    /// </summary>
    private Dictionary<int, AppItemMessage> _grocerMap;
    private Dictionary<ApplianceType, AppItemMessage> _applianceMap;
    private List<int> _visibleCategories;
    /// <summary>
    /// Replaced on every SetupModel call, so it always describes the current item id's next tier.
    /// </summary>
    private ItemUpgradeModel _upgradeModel;

    #endregion

    #region public_properties

    public override ConstructablePartList PartsForUpgrade {
        get { return _upgradeModel.PartsForUpgrade; }
    }

    public override int BuyAllCost {
        get {return _upgradeModel.BuyAllCost;}
    }

    public override bool NeedsParts {
        get { return _upgradeModel.NeedsParts; }
    }

    public override bool HasUpgrade {
        get { return _upgradeModel.HasUpgrade; }
    }

    public override int UpgradeCapacity {
        // With an upgrade, this is the next tier's storage capacity; without one, a fixed 1000000
        // is returned.
        get {return (HasUpgrade) ? _upgradeModel.UpgradedItem.CellBoardItem.storage.capacity : 1000000;
        }
    }

    public override bool IsDiscardingEnabled {
        get {
            float storageCapacity = StorageCapacity;
            // Zero capacity turns discarding off and also keeps the division below from dividing
            // by zero.
            if (storageCapacity.Equals(0))
                return false;

            // For example, 45 items in a capacity of 50 give 0.9, so discarding is enabled when
            // the configured threshold is 0.9 or lower.
            float fillRatio = (float) CurrentStorageCount / storageCapacity;

            return fillRatio >= GameContextModel<AppConstantsMessage, AppConstants>.Instance.MaxStorageCapacityBeforeDiscard;
        }
    }


    #endregion

    protected override void SetupModel(int storageTypeId, ulong cellId, int itemId)
    {
        base.SetupModel (storageTypeId, cellId, itemId);

        _upgradeModel = new ItemUpgradeModel(itemId);
    }

    #region BoardStorageOverridden_methods

    public override string GetItemThumbnail(int itemId)
    {
        AppItemMessage item = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(itemId);
        return item.CellBoardItem.thumbnail;
    }

    public override string GetItemName(int itemId)
    {
        AppItemMessage item = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(itemId);
        return item.BaseItem.name;
    }


    /// <summary>
    /// Takes the first _storageItems entry for itemId and returns its linked source item's
    /// thumbnail. Returns empty when the item isn't listed or its source can't be loaded.
    /// </summary>
    public override string GetMoreItemThumbnail(int itemId)
    {
        foreach (var si in _storageItems) {
            if (si.itemId == itemId) {
                AppItemMessage item = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(si.sourceItemId);
                if (item != null) {
                    return item.CellBoardItem.thumbnail;
                }
                return string.Empty;
            }
        }
        return string.Empty;
    }

    public override string GetMoreItemName(int itemId)
    {
        foreach (var si in _storageItems) {
            if (si.itemId == itemId) {
                AppItemMessage item = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(si.sourceItemId);
                if (item != null) {
                    return item.BaseItem.name;
                }
                return string.Empty;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Resolution order: the grocer mapped to the ingredient's type mask, then the appliance of
    /// that type with the lowest DisplayOrder that is not itself an ingredient, then a part's
    /// source item. It returns 0 when nothing matches.
    /// </summary>
    public override int GetMoreItemId(int itemId) {
        AppItemMessage item = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(itemId);

        if (item.IsIngredient) {
            int mask = item.IngredientItem.IngredientTypeMask;

            //intended to allow a grocer to link to another grocer's inventory item
            if (item.IngredientItem != null && _grocerMap.ContainsKey(mask)) {
                return _grocerMap[mask].ItemId;
            }
            if (item.IsAppliance) {
                var items = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.GetApplianceItemsOfType(mask);

                // Sorting ascending by DisplayOrder makes the loop return the lowest-ordered
                // non-ingredient appliance.
                System.Array.Sort(items, new ApplianceDisplayOrderComparer());
                for (var i=0; i<items.Length; ++i) {
                    if (!items[i].IsIngredient)
                        return items[i].ItemId;
                }
            }
        }

        if (item.PartItem != null) {
            return item.PartItem.PartSourceItemId;
        }

        return 0;
    }

    class ApplianceDisplayOrderComparer : IComparer<AppItemMessage> {
        public int Compare(AppItemMessage a, AppItemMessage b)
        {
            return a.DisplayOrder.CompareTo(b.DisplayOrder);
        }
    }

	protected override void OnItemListChanged()
	{
        // Both maps are rebuilt from scratch. The ContainsKey checks mean the first item per key
        // wins and later duplicates are skipped rather than throwing.
        _grocerMap = new Dictionary<int, AppItemMessage>();
        _applianceMap = new Dictionary<ApplianceType, AppItemMessage>();

        foreach (AppItemMessage item in GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.Items)  {
            if (item.IsGrocerItem && !_grocerMap.ContainsKey(item.GrocerItem.GrocerType)) {
                int baseId = Singleton<ItemUpgradeManager>.Instance.BaseItemId (item.ItemId);

                _grocerMap.Add(item.GrocerItem.GrocerType, GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(baseId));
            }

            if (item.IsAppliance) {
                ApplianceType applianceType = ApplianceItemMessageExtensions.GetApplianceType(item.ApplianceItem);

                if (!_applianceMap.ContainsKey(applianceType)) {
                    _applianceMap.Add(applianceType, item);
                }
            }
        }
	}

	protected override void OnStorageChanged()
	{
        _storageItems = new List<StorageSourceItem>();

        var allContainedIds = BoardStorageManager.Instance.GetItemsFromStorageType(this.StorageTypeId);
        // Infinite storage items are appended, so they appear in every storage's list alongside
        // its own items.
        allContainedIds.AddRange(BoardStorageManager.Instance.GetItemsFromStorageType(kInfiniteStorageId));
        // Drops ids that can't be loaded, that are neither ingredients nor constructable parts, or
        // whose cell board item is expired.
        allContainedIds.RemoveAll(ShouldNotShowInStorage);

        foreach(var containedItemId in allContainedIds)
        {
            AppItemMessage item = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(containedItemId);

            if (!item.IsIngredient && !item.IsConstructablePart)
            {
                continue;
            }

            var si = new StorageSourceItem();
            si.itemId = containedItemId;
            si.sourceItemId = GetMoreItemId(containedItemId);

            _storageItems.Add(si);
        }

        // Order: locked items first (false sorts before true), then lower storage type id, then
        // limited-time items first. Unlocked items then go by larger stored amount first, and
        // locked items by lower MinLevel.
        _storageItems.Sort((s_a,s_b) => {
            AppItemMessage i_a = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(s_a.itemId);
            AppItemMessage i_b = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(s_b.itemId);
            int storageType_a = BoardStorageManager.Instance.GetStorageTypeForItem(s_a.itemId);
            int storageType_b = BoardStorageManager.Instance.GetStorageTypeForItem(s_b.itemId);

            if (AppItemMessageExtensions.IsUnlocked(i_a) != AppItemMessageExtensions.IsUnlocked(i_b))
                return (AppItemMessageExtensions.IsUnlocked(i_a).CompareTo(AppItemMessageExtensions.IsUnlocked(i_b)));

            if (storageType_a != storageType_b)
                return  storageType_a.CompareTo(storageType_b);

            if (i_a.IsLimitedTimeItem != i_b.IsLimitedTimeItem) {
                return i_b.IsLimitedTimeItem.CompareTo(i_a.IsLimitedTimeItem);
            }

            return (AppItemMessageExtensions.IsUnlocked(i_a)) ?
                GetNumberInStorage(s_b.itemId).CompareTo(GetNumberInStorage(s_a.itemId)) :
                i_a.MinLevel.CompareTo(i_b.MinLevel);
        });
	}

    /// <summary>
    /// Predicate for RemoveAll; true means the id is hidden.
    /// </summary>
    private bool ShouldNotShowInStorage(int itemId)
    {
        AppItemMessage thisItem = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(itemId);

        if (thisItem == null)
            return true;

        return ((!thisItem.IsIngredient && !thisItem.IsConstructablePart) || CellBoardItemMessageExtensions.IsExpired (thisItem.CellBoardItem));
    }

    protected override void SendDiscardChangeEvent(int itemId, int amount)
    {
        var changeEvent = new ChangeEvents.DiscardIngredientChangeEventMessage (itemId, amount);
        Singleton<ChangeEventController>.Instance.AddChangeEvent(changeEvent);
    }

    #endregion

    #region ICellBoardItemUpgradeDelegate

    /// <summary>
    /// An upgrade is allowed only when it is unlocked, no parts are still needed, and a next tier
    /// exists.
    /// </summary>
    public bool CanUpgrade(Cell cell)
    {
        if (!_upgradeModel.IsUpgradeUnlocked) {
            return false;
        } else if (_upgradeModel.NeedsParts) {
            return false;
        } else if (!_upgradeModel.HasUpgrade) {
            return false;
        }

        return true;
    }

    public int UpgradedItemId(Cell cell)
    {
        return _upgradeModel.UpgradedItem.BaseItem.itemId;
    }

    public void CellItemWillUpgrade(Cell cell)
    {
        // Parts are consumed before the upgrade change event is queued with the target item id.
        _upgradeModel.UseAllParts();

        var changeEvent = new Belsavel.Core.ChangeEvents.UpgradeCellChangeEventMessage (cell.CellId, UpgradedItemId(cell));
        Singleton<ChangeEventController>.Instance.AddChangeEvent(changeEvent);
    }

    public void CellItemUpgraded(Cell cell)
    {
        // Rebuilds the model for the upgraded item, taking the storage type from its subCategory,
        // so _upgradeModel points at the following tier.
        SetupModel(cell.item.ItemInfo.CellBoardItem.subCategory, cell.CellId, cell.item.ItemId);
        HandleOnStorageUpdated();
    }

    #endregion

    public override bool BuyAllParts()
    {
        var success = _upgradeModel.BuyAllParts();
        if (success) {
            // The list is refreshed only when the purchase succeeded.
            HandleOnStorageUpdated();
        }

        return success;
    }

    public override int BuyAllPartsCurrencyMissing { get { return _upgradeModel.BuyAllPartsCurrencyMissing; } }

    public override bool UpgradeStorage()
    {
        var cell = CellRegistry.Instance.GetCellById(_cellId);
        // This model serves as both the upgrade data source and the upgrade delegate for the cell.
        return cell.Upgrade(this, this);
    }

    public override int CurrentStorageCount {
        get {
            var total = 0;
            foreach(var item in _storageItems)
            {
                AppItemMessage cacheItem = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(item.itemId);
                // A releaseEndTime of 0 means the item has no end time and never counts as expired
                // here.
                bool isExpired = (cacheItem.CellBoardItem.releaseEndTime != 0 && cacheItem.CellBoardItem.releaseEndTime < TimeUtils.Now);

                if (BoardStorageManager.Instance.GetStorageTypeForItem(item.itemId) == kPantryStorageId && !isExpired)
                {
                    total += GetNumberInStorage(item.itemId);
                }
            }
            return total;
        }
    }

    protected override bool CanDiscardItem(int itemId, int amount)
    {
        // Items in infinite storage are never discardable, whatever the base rule says.
        var isInfiniteStorage = BoardStorageManager.Instance.GetStorageTypeForItem(itemId) == kInfiniteStorageId;
        return !isInfiniteStorage && base.CanDiscardItem(itemId, amount);
    }

}
}
