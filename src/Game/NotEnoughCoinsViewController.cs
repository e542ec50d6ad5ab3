/*
 * Runs the upsell dialog shown when the player lacks coins, and offers coin packages to buy.
 * Present queues ShowView with the presentation manager. ShowView creates the dialog, configures
 * its NotEnoughCurrencyView with this object, and shows it. When the view starts showing, it calls
 * InitializeItemViews, which asks the package factory for coin packages; the callback sorts them
 * by price and refreshes the pool, which builds cells for at most the two cheapest. A purchase
 * that succeeds or is cancelled hides the dialog, and a failed one opens the gem upsell for the
 * missing hard currency. OnViewDismiss undoes the HUD push, the queue entry, the pool and the
 * event subscription.
 */
using System;
using System.Collections.Generic;
using Belsavel.UI;
using Belsavel;
using Belsavel.Core;
using Belsavel.Currency;
using UnityEngine;
using Belsavel.CurrencyShop;
using Belsavel.JalneLio;

// implement the things needed to purchase coins

namespace Belsavel.Game
{
    public class NotEnoughCoinsViewController :
        ICurrencyShopItemDataSource,
        ICurrencyShopDelegate,
        INotEnoughCurrencyDataSource,
        INotEnoughCurrencyDelegate,
        IViewControllerPoolDelegate<CurrencyShopItemViewController>,
        IViewEventSubscriber,
        IViewDismissSubscriber
    {
        /// <summary>
        /// Written into the purchase track data's ViewDetail when a coin purchase fails, so the gem
        /// upsell opened next records where it came from.
        /// </summary>
        private const string kTrackingViewDetail = "Coins";

        #region Private Fields
        private Dialog _dialog;
        private RectTransform _shopItemViewsContainer;
        private ViewControllerPool<CurrencyShopItemViewController> _currencyShopItemViewControllerPool;
        /// <summary>
        /// Count given to the constructor; it is formatted into the body text and passed to the
        /// package factory.
        /// </summary>
        private int _currencyCount;
        /// <summary>
        /// Optional; invoked only on a successful purchase, just before the dialog hides.
        /// </summary>
        private Action _upsellSucessAction;
        /// <summary>
        /// Null until GetCoinPackages runs, and PoolCount and MakePoolableViewController both read
        /// it, so the pool must not ask for cells before the factory has answered.
        /// </summary>
        private List<ICurrencyShopItem> _coinPurchaseables;
        #endregion

        public NotEnoughCoinsViewController(int currencyCount, Action upsellSucessAction = null)
        {
            _currencyCount = currencyCount;
            _upsellSucessAction = upsellSucessAction;
            // The pool calls back into this object for its count and for building each cell.
            _currencyShopItemViewControllerPool = new ViewControllerPool<CurrencyShopItemViewController>(this);
        }

        #region Public Methods
        /// <summary>
        /// Does not build anything yet; ShowView is queued, and the presentation manager decides
        /// when to run it according to type.
        /// </summary>
        public static void Present(NotEnoughCoinsViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        public void ShowView()
        {
            // All setup happens inside the callback, once the created dialog instance is handed
            // over.
            ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager, "NotEnoughCurrencyDialog", delegate(Dialog dialog)
            {
                _dialog = dialog;
                // Paired with the Remove in OnViewDismiss, so the currency HUD state lasts exactly
                // as long as this dialog.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);

                var view = _dialog.GetComponent<NotEnoughCurrencyView>();
                // The view copies the texts and keeps this object as its delegate, which is how
                // its show-begin reaches InitializeItemViews.
                view.Configure(this);

                _dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                // This subscription is what routes the dialog's dismissal to OnViewDismiss.
                _dialog.SubscribeToViewEvents(this);
                _dialog.Show();
            });
        }

        /// <remarks>
        /// IViewDismissSubscriber implementation.
        /// </remarks>
        public void OnViewDismiss (GameObject view)
        {
            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);

            // Removes the same ShowView method group that Present pushed, so the queued entry
            // matches and is dropped.
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);

            _currencyShopItemViewControllerPool.Clear();
            _dialog.UnsubscribeToViewEvents(this);
        }
        #endregion

        #region ICurrencyShopItemDataSource implementation
        /// <summary>
        /// Coin cells never show a bonus, so every index returns 0.
        /// </summary>
        public int BonusAmount(int itemIndex) {
            return 0;
        }
        #endregion

        #region IViewControllerPoolDelegate implementation

        public CurrencyShopItemViewController MakePoolableViewController(int index)
        {
            // The index is bounded by PoolCount, so it always falls within the first two sorted
            // packages; each cell uses the coin cell prefab and receives this object as both data
            // source and delegate.
            return new CurrencyShopItemViewController(_shopItemViewsContainer.gameObject, this, this, _coinPurchaseables[index], "NotEnoughCoinsCell", false, index, null);
        }

        public void ConfigurePoolableViewController(CurrencyShopItemViewController viewController, int index)
        {
        }

        public int PoolCount
        {
            // Caps the cells at two: five packages give 2 cells, one package gives 1, and an empty
            // list gives none.
            get { return Math.Min(2, _coinPurchaseables.Count); }
        }

        #endregion

        #region INotEnoughCurrencyDataSource implementation

        public string HeaderText {
            get {
                return AppSharedStrings.UpsellCoinsTitle;
            }
        }

        public string RequiredActionText
        {
            get {
                // _currencyCount fills the first placeholder of the localized body string.
                return string.Format(AppSharedStrings.UpsellCoinsBody, _currencyCount);
            }
        }

        public bool ShouldShowMultiOptionDescriptor
        {
            get { return false; }
        }

        public INotEnoughCurrencyDelegate NotEnoughCurrencyDelegate
        {
            get { return this; }
        }
        #endregion

        #region Private coin selection methods
        /// <summary>
        /// Factory callback. It sorts the received list in place by ascending price, so the two
        /// surfaced cells are the cheapest packages, then rebuilds the cells with Refresh.
        /// </summary>
        private void GetCoinPackages(List<ICurrencyShopItem> items)
        {
            _coinPurchaseables = items;
            _coinPurchaseables.Sort((itemA, itemB) => itemA.Price.CompareTo(itemB.Price));
            _currencyShopItemViewControllerPool.Refresh();
        }

        #endregion

        #region INotEnoughCurrencyDelegate implementation
        public void InitializeItemViews(RectTransform partsContainer)
        {
            _shopItemViewsContainer = partsContainer;
            // Only a success callback is passed here; the gem controller also passes a failure
            // callback that shows the error view.
            Singleton<CurrencyPackageFactory>.Instance.GetCoinPackages(_currencyCount,
                GetCoinPackages);
        }
        public void OnClosePressed()
        {
            _dialog.Hide();
        }
        public void OnPurchasePressed(ICurrencyShopItem item, int index)
        {
            // A failed coin purchase shows no message; it measures the shortfall in hard currency
            // for the item's price and immediately presents the gem upsell for that amount.
            Action<string> buycoinFailuire = (errorMessage) =>
            {
                var missingCurrency = Singleton<CurrencyManager>.Instance.CurrencyMissing(item.Price, CurrencyType.Hard);

                var trackData = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>(
                    "com.belsavel.prod.iapv2"
                );
                // When no track data is returned, null is passed on, and the gem controller then
                // skips its one-time "Viewed" event.
                if (trackData != null)
                {
                    trackData.ViewDetail = kTrackingViewDetail;
                    trackData.TargetItemId = item.ItemId;
                }
                var controller = new NotEnoughGemsViewController(missingCurrency, trackData);

                NotEnoughGemsViewController.Present(controller, ViewPresentation.Immediate);
            };
            item.Purchase(PurchaseSuccessCallback, buycoinFailuire, CancelPurchaseCallback);
        }

        /// <summary>
        /// The upsell action runs before hiding, so the caller can react while the dialog is still
        /// up.
        /// </summary>
        private void PurchaseSuccessCallback(string successMessage)
        {
            if (_upsellSucessAction != null)
            {
                _upsellSucessAction();
            }
            _dialog.Hide();
        }

        /// <summary>
        /// Cancelling also ends the upsell by hiding the dialog.
        /// </summary>
        private void CancelPurchaseCallback()
        {
            _dialog.Hide();
        }

        #endregion
    }
}
