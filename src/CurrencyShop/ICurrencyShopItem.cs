/*
 * Describes a shop entry: name, integer price and price text, reward amount and type, item id,
 * discount, product id and type, image and banner, plus a purchase call.
 */
using Belsavel.Shop;
using Belsavel.Currency;

namespace Belsavel.CurrencyShop
{
    public interface ICurrencyShopItem
    {
        string Name { get; }
        int Price { get; }

        string PriceString { get; }
        int RewardAmount { get; }
        CurrencyType RewardType { get; } // ItemId if CurrencyType.PurchaseItem (game dependent)
        int ItemId { get; }
        int Discount { get; }
        string ProductId { get; }

        StoreProductType ProductType { get; }

        string Image { get; }

        StoreProductBannerType BannerType { get; }

        /// <summary>
        /// Unlike IStoreProduct.Purchase, the success callback here receives a string argument.
        /// </summary>
        void Purchase(System.Action<string> successCallback,
                      System.Action<string> errorCallback,
                      System.Action cancelCallback);
    }
}
