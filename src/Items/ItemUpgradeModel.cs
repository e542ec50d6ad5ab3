using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;

namespace Belsavel.Items
{
    /// <summary>
    /// Parts and costs for raising an item to its next level, reckoned as for a grocer
    /// (GrocerUpgradeModel): the next level's parts and its coin cost. Buying the missing ones with
    /// gems leaves the offer of more gems to the caller.
    /// </summary>
    public class ItemUpgradeModel
    {
        /// <summary>
        /// Buying the parts of an item's upgrade has no source of its own among AppBuyAllItemsChangeEventSource.
        /// </summary>
        private const int kBuyAllSource = 0;

        private readonly GrocerUpgradeModel _upgrade;

        public ItemUpgradeModel(int itemId)
        {
            _upgrade = new GrocerUpgradeModel(itemId);
        }

        public AppItemMessage UpgradedItem { get { return _upgrade.UpgradedItem; } }

        public bool HasUpgrade { get { return _upgrade.HasUpgrade; } }

        public bool IsUpgradeUnlocked { get { return _upgrade.IsUpgradeUnlocked; } }

        public ConstructablePartList PartsForUpgrade { get { return _upgrade.PartsForUpgrade; } }

        public bool NeedsParts { get { return _upgrade.NeedsParts; } }

        public int BuyAllCost { get { return _upgrade.BuyAllCost; } }

        public int BuyAllPartsCurrencyMissing
        {
            get { return CurrencyManager.Instance.CurrencyMissing(BuyAllCost, CurrencyType.Gems); }
        }

        /// <summary>
        /// Buys everything missing with gems; false, buying nothing, when the gems are short.
        /// </summary>
        public bool BuyAllParts()
        {
            int cost = BuyAllCost;
            if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyType.Gems))
            {
                return false;
            }
            // Made before GrantAll, while the parts are still missing.
            ChangeEventController.Instance.AddChangeEvent(PartsForUpgrade.CreateBuyAllItemsChangeEventMessage(kBuyAllSource, UpgradedItem.ItemId));
            CurrencyManager.Instance.SpendCurrency(cost, CurrencyType.Gems);
            PartsForUpgrade.GrantAll();
            return true;
        }

        public bool UseAllParts()
        {
            return _upgrade.UseAllParts();
        }
    }
}
