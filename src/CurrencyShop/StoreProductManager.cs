using System;
using System.Collections.Generic;
using AppStore;
using UnityEngine;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// The products the app sells in the app store, once their list has been loaded from the store.
    /// </summary>
    public class StoreProductManager : Singleton<StoreProductManager>
    {
        private readonly Dictionary<string, IStoreProduct> _products = new Dictionary<string, IStoreProduct>();

        public bool HasProducts()
        {
            return _products.Count > 0;
        }

        /// <summary>
        /// The product with the id; null when the list is not loaded or has no such product.
        /// </summary>
        public IStoreProduct ProductForProductId(string productId)
        {
            IStoreProduct product;
            return productId != null && _products.TryGetValue(productId, out product) ? product : null;
        }

        /// <summary>
        /// Loads the product list from the store (again), then calls onLoaded with it; onFailed when
        /// the store can't give it.
        /// </summary>
        public void RequestStoreProductList(Action<List<IStoreProduct>> onLoaded, Action onFailed)
        {
            AppStoreService.LoadProducts((storeProducts) =>
            {
                _products.Clear();
                foreach (AppStoreProduct storeProduct in storeProducts)
                {
                    _products[storeProduct.productId] = new StoreProduct(storeProduct);
                }
                onLoaded(new List<IStoreProduct>(_products.Values));
            }, (error) =>
            {
                Debug.LogWarning("StoreProductManager: the product list could not be loaded: " + error);
                onFailed();
            });
        }
    }
}
