using System;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Game;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// A coin package of the currency shop, bought with gems in the game rather than in the app
    /// store: its price is in gems.
    /// </summary>
    public class CoinPackage : ICurrencyShopItem
    {
        private const string kNotEnoughGems = "Not enough gems.";

        private readonly CoinPackageMessage _message;

        public CoinPackage(CoinPackageMessage message)
        {
            _message = message;
        }

        public string Name { get { return RewardAmount + " coins"; } }

        public int Price { get { return _message.gemPrice; } }

        public string PriceString { get { return Price.ToString(); } }

        public int RewardAmount { get { return _message.coins; } }

        public CurrencyType RewardType { get { return CurrencyType.Coins; } }

        /// <summary>
        /// Coin packages are no game items.
        /// </summary>
        public int ItemId { get { return 0; } }

        public int Discount { get { return 0; } }

        /// <summary>
        /// Not a product of the app store.
        /// </summary>
        public string ProductId { get { return null; } }

        public StoreProductType ProductType { get { return StoreProductType.CoinPackage; } }

        public string Image { get { return _message.image; } }

        public StoreProductBannerType BannerType { get { return StoreProductBannerType.None; } }

        /// <summary>
        /// Spends the price in gems for the coins, telling the server first; errorCallback when the
        /// gems don't suffice, and then nothing is spent or sent. A purchase in the game is never
        /// cancelled.
        /// </summary>
        public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
        {
            if (!CurrencyManager.Instance.CheckIfUserCanAfford(Price, CurrencyType.Gems))
            {
                errorCallback(kNotEnoughGems);
                return;
            }
            var change = new BuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.COIN_UPSELL, 0);
            change.gemCost = Price;
            change.coins = RewardAmount;
            ChangeEventController.Instance.AddChangeEvent(change);
            CurrencyManager.Instance.SpendCurrency(Price, CurrencyType.Gems);
            CurrencyManager.Instance.AddCurrency(RewardAmount, CurrencyType.Coins);
            successCallback(ProductId);
        }
    }
}
