using System;
using System.Collections.Generic;
using Belsavel.Game;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// Gives the currency packages that the shops offer: gem packages from the app store's
    /// products, coin packages from the game data.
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

        /// <summary>
        /// Calls onLoaded at once with the coin packages of the "CoinPackages" key (none before it
        /// has loaded). needed, the coins lacking, does not change the list.
        /// </summary>
        public void GetCoinPackages(int needed, Action<List<ICurrencyShopItem>> onLoaded)
        {
            var packages = new List<ICurrencyShopItem>();
            if (AppCoinPackageList.Instance.Data != null)
            {
                foreach (CoinPackageMessage package in AppCoinPackageList.Instance.Data.data.Values)
                {
                    packages.Add(new CoinPackage(package));
                }
            }
            onLoaded(packages);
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
