// Stand-in for the device's app store (the in-app purchase service). There is no store account
// here, so nothing is ever paid: the app's products are listed from the store's data file
// (AppStoreProducts.json), and every purchase fails with the store's error. Only a test's own call
// may take the store offline or let the next purchase succeed or be cancelled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace AppStore
{
    public static class AppStoreService
    {
        private const string kUnavailable = "Cannot connect to the store.";
        private const string kNotPaid = "The purchase could not be completed: no store account.";
        private const string kProductsFile = "AppStoreProducts.json";

        private static bool _offline;
        private static bool? _nextPurchaseSucceeds;

        /// <summary>
        /// Tests only: the store can't be reached (true) or can again (false).
        /// </summary>
        public static void SetOffline(bool offline)
        {
            _offline = offline;
        }

        /// <summary>
        /// Tests only: the next purchase succeeds (true) or is cancelled by the player (false)
        /// instead of failing.
        /// </summary>
        public static void SetNextPurchase(bool succeeds)
        {
            _nextPurchaseSucceeds = succeeds;
        }

        /// <summary>Loads the products the app sells; onError gets the store's error text.</summary>
        public static void LoadProducts(Action<List<AppStoreProduct>> onLoaded, Action<string> onError)
        {
            if (_offline)
            {
                onError(kUnavailable);
                return;
            }
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, kProductsFile));
            onLoaded(JsonSerializer.Deserialize<List<AppStoreProduct>>(json, new JsonSerializerOptions { IncludeFields = true }));
        }

        /// <summary>Buys a product; onPurchased gets the transaction id, onError the store's error text.</summary>
        public static void Purchase(string productId, Action<string> onPurchased, Action<string> onError, Action onCancelled)
        {
            bool? succeeds = _nextPurchaseSucceeds;
            _nextPurchaseSucceeds = null;
            if (_offline)
            {
                onError(kUnavailable);
            }
            else if (succeeds == true)
            {
                onPurchased(Guid.NewGuid().ToString());
            }
            else if (succeeds == false)
            {
                onCancelled();
            }
            else
            {
                onError(kNotPaid);
            }
        }
    }
}
