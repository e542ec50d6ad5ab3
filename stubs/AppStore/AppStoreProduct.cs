// Stand-in for a product of the device's app store, as its product list gives it: the store's
// localized title, description and price, and the app's own data set on the product (its kind, what
// it gives, its image, its banner).
namespace AppStore
{
    public class AppStoreProduct
    {
        public string productId;
        public string title;
        public string description;
        public string currencyCode;
        public float price;
        public string formattedPrice;
        /// <summary>"bundle", "favor", "coin", "energy" or "food".</summary>
        public string kind;
        public int amount;
        public int discount;
        public string image;
        /// <summary>"BestValue", "MostPopular" or null for none.</summary>
        public string banner;
    }
}
