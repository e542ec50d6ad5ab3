using System;
using System.Collections.Generic;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// Gives the currency packages that the shops offer, from the app store's products.
    /// </summary>
    public class CurrencyPackageFactory : Singleton<CurrencyPackageFactory>
    {
        /// <summary>
        /// Loads the store's product list and calls onLoaded with its gem (favor) packages; onFailed
        /// when the store can't give it. needed, the gems lacking, does not change the list.
        /// </summary>
        public void GetFavorPackages(int needed, Action<List<ICurrencyShopItem>> onLoaded, Action onFailed)
        {
            StoreProductManager.Instance.RequestStoreProductList((products) => onLoaded(FavorPackages(products)), onFailed);
        }

        private static List<ICurrencyShopItem> FavorPackages(IEnumerable<IStoreProduct> products)
        {
            var packages = new List<ICurrencyShopItem>();
            foreach (IStoreProduct product in products)
            {
                var storeProduct = product as StoreProduct;
                if (storeProduct != null && storeProduct.IsFavorPackage)
                {
                    packages.Add(new CurrencyShopItem(storeProduct));
                }
            }
            return packages;
        }
    }
}
