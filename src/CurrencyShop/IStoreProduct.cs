namespace Belsavel.CurrencyShop
{
    public enum StoreProductBannerType
    {
        /// <summary>
        /// None is zero and the default, meaning no banner is shown.
        /// </summary>
        None,
        BestValue,
        MostPopular
    }

    /// <summary>
    /// Represents a product in a shop.  Contains infromation specific to particular shops implementations (and view presentation).
    /// Exposes product details (localized), reward information, streamlines IAP purchase interface, and discount display.
    /// </summary>
    public interface IStoreProduct
    {
        string ProductId { get; }
        string Title { get; }
        /// <summary>
        /// Price, FormattedPrice and PriceString are strings for display. Use NumericPrice for
        /// arithmetic.
        /// </summary>
        string Price { get; }
        string Description { get; }
        string CurrencyCode { get; }
        string Image { get; }
        string FormattedPrice { get; }
        float NumericPrice { get; }
        string PriceString { get; }
        int Amount { get; }
        int Discount { get; }
        StoreProductBannerType BannerType { get; }
        bool IsBundle { get; }
        bool IsFavorPackage { get; }
        bool IsCoinPackage { get; }
        bool IsEnergyPackage { get; }
        bool IsFoodPackage { get; }
        bool IsPackage { get; }

        /// <summary>
        /// Unlike ICurrencyShopItem, success here passes no string. Errors still carry one, and
        /// cancel stays separate.
        /// </summary>
        void Purchase(System.Action successCallback,
                      System.Action<string> errorCallback,
                      System.Action cancelCallback);
    }
}
