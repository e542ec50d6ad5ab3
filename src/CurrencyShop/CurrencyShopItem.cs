using System;
using Belsavel.Currency;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// A currency package of the app store as the currency shops list it. Its price is in cents
    /// of the store's currency, so that packages compare and divide by whole numbers.
    /// </summary>
    public class CurrencyShopItem : ICurrencyShopItem
    {
        private readonly StoreProduct _product;

        public CurrencyShopItem(StoreProduct product)
        {
            _product = product;
        }

        public string Name { get { return _product.Title; } }

        public int Price { get { return (int)Math.Round(_product.NumericPrice * 100); } }

        public string PriceString { get { return _product.PriceString; } }

        public int RewardAmount { get { return _product.Amount; } }

        public CurrencyType RewardType
        {
            get { return _product.IsCoinPackage ? CurrencyType.Coins : _product.IsFavorPackage ? CurrencyType.Gems : CurrencyType.Foodlist3; }
        }

        /// <summary>
        /// Store packages are no game items.
        /// </summary>
        public int ItemId { get { return 0; } }

        public int Discount { get { return _product.Discount; } }

        public string ProductId { get { return _product.ProductId; } }

        public StoreProductType ProductType { get { return _product.ProductType; } }

        public string Image { get { return _product.Image; } }

        public StoreProductBannerType BannerType { get { return _product.BannerType; } }

        /// <summary>
        /// Buys the package from the store; successCallback gets the product id.
        /// </summary>
        public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
        {
            _product.Purchase(() => successCallback(ProductId), errorCallback, cancelCallback);
        }
    }
}
