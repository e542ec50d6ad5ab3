/*
 * Wraps one product from the app store's list. The constructor maps the store's kind text to a
 * StoreProductType and its banner text to a StoreProductBannerType, both fixed from then on. The
 * other getters read the wrapped product on each call. The Is... flags all test ProductType, so
 * they follow from the kind mapping. Purchase passes the product id to AppStoreService.
 */
using System;
using AppStore;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// A product of the app store's product list.
    /// </summary>
    public class StoreProduct : IStoreProduct
    {
        private readonly AppStoreProduct _product;

        public StoreProduct(AppStoreProduct product)
        {
            _product = product;
            ProductType = KindToType(product.kind);
            StoreProductBannerType bannerType;
            // Enum.TryParse fails on null, empty or unknown names, so any of those leaves the
            // banner as None.
            BannerType = Enum.TryParse(product.banner, out bannerType) ? bannerType : StoreProductBannerType.None;
        }

        public StoreProductType ProductType { get; private set; }

        public string ProductId { get { return _product.productId; } }

        public string Title { get { return _product.title; } }

        /// <summary>
        /// Two decimals in the invariant culture, whatever the device's locale: a price of 4.5
        /// becomes "4.50".
        /// </summary>
        public string Price { get { return _product.price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); } }

        public string Description { get { return _product.description; } }

        public string CurrencyCode { get { return _product.currencyCode; } }

        public string Image { get { return _product.image; } }

        public string FormattedPrice { get { return _product.formattedPrice; } }

        public float NumericPrice { get { return _product.price; } }

        /// <summary>
        /// The store's formatted price, or the currency code and price when it gives none.
        /// </summary>
        public string PriceString
        {
            // Without a formatted price, the code and price are joined with no space: "EUR" and
            // 4.5 give "EUR4.50".
            get { return string.IsNullOrEmpty(FormattedPrice) ? CurrencyCode + Price : FormattedPrice; }
        }

        public int Amount { get { return _product.amount; } }

        public int Discount { get { return _product.discount; } }

        public StoreProductBannerType BannerType { get; private set; }

        public bool IsBundle { get { return ProductType == StoreProductType.Bundle; } }

        public bool IsFavorPackage { get { return ProductType == StoreProductType.FavorPackage; } }

        public bool IsCoinPackage { get { return ProductType == StoreProductType.CoinPackage; } }

        public bool IsEnergyPackage { get { return ProductType == StoreProductType.EnergyPackage; } }

        public bool IsFoodPackage { get { return ProductType == StoreProductType.FoodPackage; } }

        /// <summary>
        /// A package of one currency, as opposed to a bundle of items.
        /// </summary>
        public bool IsPackage { get { return !IsBundle; } }

        /// <summary>
        /// Buys the product from the store; errorCallback gets the store's error text.
        /// </summary>
        public void Purchase(Action successCallback, Action<string> errorCallback, Action cancelCallback)
        {
            // The store's transaction id is dropped; callers only learn that the purchase
            // succeeded.
            AppStoreService.Purchase(ProductId, (transactionId) => successCallback(), errorCallback, cancelCallback);
        }

        private static StoreProductType KindToType(string kind)
        {
            switch (kind)
            {
                case "favor": return StoreProductType.FavorPackage;
                case "coin": return StoreProductType.CoinPackage;
                case "energy": return StoreProductType.EnergyPackage;
                case "food": return StoreProductType.FoodPackage;
                // Any other kind, including null, counts as a bundle, so IsPackage is true only
                // for the four named currency kinds.
                default: return StoreProductType.Bundle;
            }
        }
    }
}
