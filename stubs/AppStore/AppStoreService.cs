// Stand-in for the device's app store (the in-app purchase service). There is no network and no
// store account here: the list of the app's products can't be loaded, and a purchase fails with
// the store's error, as on a device without network.
using System;
using System.Collections.Generic;

namespace AppStore
{
    public static class AppStoreService
    {
        private const string kUnavailable = "Cannot connect to the store.";

        /// <summary>Loads the products the app sells; onError gets the store's error text.</summary>
        public static void LoadProducts(Action<List<AppStoreProduct>> onLoaded, Action<string> onError)
        {
            onError(kUnavailable);
        }

        /// <summary>Buys a product; onPurchased gets the transaction id, onError the store's error text.</summary>
        public static void Purchase(string productId, Action<string> onPurchased, Action<string> onError, Action onCancelled)
        {
            onError(kUnavailable);
        }
    }
}
