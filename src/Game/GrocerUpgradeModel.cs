/*
 * Works out the cost of a grocer item's next upgrade level and lets the player finish the parts
 * with gems. The constructor looks up the next-level item and gathers its parts into one list,
 * plus a money part when its cost is positive. When there is no next level, the list stays empty
 * and the getters return fallbacks. BuyAllParts either charges gems, grants every part and raises
 * UpgradeModelChanged, or opens the not-enough-gems view. UseAllParts spends the gathered parts.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Items;
using Belsavel.JalneLio;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class GrocerUpgradeModel
    {
        private const string kTrackingViewDetail = "GrocerUpgradeView";

        public GrocerUpgradeModel(int itemId)
        {
            // The cast yields null when there is no next level or it is not an AppItemMessage;
            // that null makes HasUpgrade false.
            _upgradedGrocerInventoryItem = ItemUpgradeManager.Instance.NextLevelItem(itemId) as AppItemMessage;

            _partsForUpgrade = new ConstructablePartList();
            if (_upgradedGrocerInventoryItem != null)
            {
                _partsForUpgrade.AppendParts(_upgradedGrocerInventoryItem.CellBoardItem.parts);
                // A money part is added only for a positive cost, so a zero cost adds no currency
                // part.
                if (_upgradedGrocerInventoryItem.CellBoardItem.cost > 0)
                {
                    _partsForUpgrade.AppendCurrencyPart(CurrencyType.Money, _upgradedGrocerInventoryItem.CellBoardItem.cost);
                }
            }
        }

        public AppItemMessage UpgradedItem
        {
            get { return _upgradedGrocerInventoryItem; }
        }

        public bool HasUpgrade
        {
            get { return UpgradedItem != null; }
        }

        public bool IsUpgradeUnlocked
        {
            get
            {
                // Requires an upgrade to exist, every part to be unlocked and the upgraded item
                // itself to be unlocked.
                return _upgradedGrocerInventoryItem != null
                       && PartsForUpgrade.AllPartsUnlocked
                       && _upgradedGrocerInventoryItem.IsUnlocked();
            }
        }

        public int UpgradeUnlockLevel
        {
            get
            {
                return _upgradedGrocerInventoryItem != null
                    ? _upgradedGrocerInventoryItem.CellBoardItem.minLevel
                    : int.MaxValue;
            }
        }

        public int UpgradedMaxStock
        {
            get
            {
                return _upgradedGrocerInventoryItem != null
                    ? _upgradedGrocerInventoryItem.GrocerItem.MaxStock
                    : 0;
            }
        }

        public bool NeedsParts
        {
            get { return PartsForUpgrade.NeedsParts; }
        }


        public int BuyAllCost
        {
            get { return PartsForUpgrade.BuyAllCost; }
        }

        public ConstructablePartList PartsForUpgrade
        {
            get { return _partsForUpgrade; }
        }

        public bool BuyAllParts()
        {
            // The cost is read once, so the affordability check and the spend use the same value.
            var cost = BuyAllCost;

            if (CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyType.Gems))
            {
                // This path dereferences the upgraded item, so it assumes HasUpgrade is true.
                var change = PartsForUpgrade.CreateBuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.GROCER_UPGRADE, _upgradedGrocerInventoryItem.ItemId);
                ChangeEventController.Instance.AddChangeEvent(change);

                CurrencyManager.Instance.SpendCurrency(cost, CurrencyType.Gems);

                PartsForUpgrade.GrantAll();
                // Listeners are told after the gems are spent and the parts granted, so they see
                // the updated state.
                UpgradeModelChanged(this);

                return true;
            }
            else
            {
                var currencyMissing = CurrencyManager.Instance.CurrencyMissing(cost, CurrencyType.Gems);
                // The tracking data can be null; its fields are filled in only when it exists.
                var trackingData = S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
                if (trackingData != null)
                {
                    trackingData.ViewDetail = kTrackingViewDetail;
                    trackingData.TargetItemId = _upgradedGrocerInventoryItem.ItemId;
                }

                var controller = new NotEnoughGemsViewController(currencyMissing, trackingData);

                NotEnoughGemsViewController.Present(controller, ViewPresentation.Immediate);
            }

            // Reached only on the shortfall path.
            return false;
        }

        public bool UseAllParts()
        {
            return PartsForUpgrade.SpendAll();
        }

        #region Private Variables

        public delegate void UpgradeModelCallback(GrocerUpgradeModel sender);

        /// <summary>
        /// Starting with an empty delegate lets the event be raised without a null check.
        /// </summary>
        public event UpgradeModelCallback UpgradeModelChanged = delegate { };

        [SerializeField] private AppItemMessage _upgradedGrocerInventoryItem;
        private int _cellId;

        private ConstructablePartList _partsForUpgrade;

        #endregion
    }
}
