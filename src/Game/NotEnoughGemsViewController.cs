/*
 * Runs the upsell dialog shown when the player lacks gems, with purchase tracking, a processing
 * overlay, a confirmation and a reward animation. ShowView creates the dialog, subscribes to the
 * static animation-complete event and configures the shared view; its show-begin asks the factory
 * for packages with success and failure callbacks. On success the list is sorted, a one-time
 * "Viewed" event is sent and the pool is refreshed; on failure the error view appears. A purchase
 * shows the processing overlay, records the item and index, sends "BuyClicked" and starts the
 * store purchase. Success leads to a confirmation, then gems fly to the HUD with input disabled
 * until the animation ends; error and cancel reset the cells, and dismissal without a purchase
 * sends "Dismissed".
 */
using Belsavel.CurrencyShop;
using Belsavel.UI;
using Belsavel;
using Belsavel.Core;
using UnityEngine;
using System;
using System.Collections.Generic;
using Belsavel.JalneLio;

namespace Belsavel.Game
{
    public class NotEnoughGemsViewController :
        ICurrencyShopItemDataSource,
        ICurrencyShopDelegate,
        INotEnoughCurrencyDataSource,
        INotEnoughCurrencyDelegate,
        IViewControllerPoolDelegate<CurrencyShopItemViewController>,
        IViewEventSubscriber,
        IViewDismissSubscriber
    {

        #region Private Fields
        /// <summary>
        /// Shared limit for PoolCount and for the package id lists sent with tracking events.
        /// </summary>
        private const int kNumPackagesSurfaced = 2;

        private Dialog _dialog;
        private RectTransform _shopItemViewsContainer;
        private ViewControllerPool<CurrencyShopItemViewController> _currencyShopItemViewControllerPool;
        private int _currencyCount;
        /// <summary>
        /// Starts as an empty list, so PoolCount, BonusAmount and the dismiss tracking all work
        /// before the factory answers; the factory's list then replaces it.
        /// </summary>
        private List<ICurrencyShopItem> _favorPurchasables;
        /// <summary>
        /// Store callbacks carry no item, so the success and error paths read the index and item
        /// recorded here in OnPurchasePressed.
        /// </summary>
        private int _lastPurchaseAttemptedIndex;
        private ICurrencyShopItem _lastPurchaseAttemptedItem;

        /// <summary>
        /// Tracking values sent exactly as written.
        /// </summary>
        private static string kTrackingChannel = "GemUpsellIAP";
        private static string kTrackingViewName = "GemUpsellView";

        private static string kTrackingAction = "Viewed";
        private static string kTrackingActionDismissed = "Dismissed";
        private static string kTrackingActionBuyClicked = "BuyClicked";
        private static string kTrackingActionResponse = "ResponseRecieved";

        private static string kTrackingSuccess = "Sucess";
        private static string kTrackingFailed = "Failed";

        private NotEnoughCurrencyView _notEnoughCurrencyView;
        private HUDView _hudView;
        /// <summary>
        /// One-shot: sent with the "Viewed" action in GetGemPackages and then set to null, so a
        /// reload does not send it again.
        /// </summary>
        private S8LogIAPTrackData _trackingData;

        /// <summary>
        /// Set on a successful purchase; it suppresses the "Dismissed" event in OnViewDismiss.
        /// </summary>
        private bool _purchasedPack = false;
        #endregion

        public NotEnoughGemsViewController(int currencyCount, S8LogIAPTrackData trackingData = null)
        {
            _currencyCount = currencyCount;
            _favorPurchasables = new List<ICurrencyShopItem>();
            // Looked up once; when it is null, no reward animation runs after the confirmation.
            _hudView = ViewManagerRegistry.MainViewManager.GetComponentInChildren<HUDView>();
            _trackingData = trackingData;
            _currencyShopItemViewControllerPool = new ViewControllerPool<CurrencyShopItemViewController>(this);
        }

        /// <summary>
        /// Static, and starts with an empty delegate so raising it needs no null check; it is
        /// raised only from HandleOnAnimationComplete.
        /// </summary>
        public static event Action OnPurchaseComplete = delegate { };

        #region Public Methods
        public static void Present(NotEnoughGemsViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        public void ShowView()
        {
            ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager, "NotEnoughCurrencyDialog", delegate(Dialog dialog)
            {
                _dialog = dialog;
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);
                // A static event holds a reference to this controller, so the matching -= in
                // OnViewDismiss is needed to stop the handler running after the dialog is gone.
                CurrencyShopAnimatedCoinViewController.OnAnimationComplete += HandleOnAnimationComplete;

                _notEnoughCurrencyView = _dialog.GetComponent<NotEnoughCurrencyView>();
                _notEnoughCurrencyView.Configure(this);

                _dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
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

            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            CurrencyShopAnimatedCoinViewController.OnAnimationComplete -= HandleOnAnimationComplete;

            // Closing the dialog without a successful purchase counts as a dismissal for tracking.
            if (!_purchasedPack)
            {
                var trackData = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>(
                    "com.belsavel.prod.iapv2"
                );

                if (trackData != null)
                {
                    List<string> packagesSurfaced = new List<string>();
                    // Sends at most two ids in sorted order; an empty list is sent when no
                    // packages have arrived.
                    for(int i = 0; i < kNumPackagesSurfaced && i < _favorPurchasables.Count; i++)
                    {
                        packagesSurfaced.Add(_favorPurchasables[i].ItemId.ToString());
                    }
                    trackData.Channel = kTrackingChannel;
                    trackData.ViewName = kTrackingViewName;
                    trackData.Action = kTrackingActionDismissed;
                    trackData.PackagesSurfaced = packagesSurfaced;
                    trackData.IsFunnelStart = false;
                    trackData.CurrencyCost = _currencyCount;
                    trackData.Send();
                }
            }

            _currencyShopItemViewControllerPool.Clear();
            _dialog.UnsubscribeToViewEvents(this);
        }
        #endregion

        #region IViewControllerPoolDelegate implementation

        public CurrencyShopItemViewController MakePoolableViewController(int index)
        {
            // Same cell controller as the coin dialog, but built on the gem cell prefab and with
            // the flag set to true.
            return new CurrencyShopItemViewController(_shopItemViewsContainer.gameObject, this, this, _favorPurchasables[index], "CurrencyShopGemCell", true, index, null);
        }

        /// <summary>
        /// Bonus is how much more a package gives than the cheapest package's rate would give. For
        /// example, if the first package costs 1 and rewards 100, a package costing 5 that rewards
        /// 550 gets 550 - 5*100 = 50. The first package itself gets 0.
        /// </summary>
        public int BonusAmount(int itemIndex) {
            // Also covers an empty list, so GetFirst is never reached when there are no packages.
            if (itemIndex >= _favorPurchasables.Count) {
                return 0;
            }

            var first = _favorPurchasables.GetFirst();
            var itemShown = _favorPurchasables[itemIndex];
            var bonusAmount = Mathf.Round(itemShown.RewardAmount - itemShown.Price *
                (first.RewardAmount / (float)first.Price));
            return (int)bonusAmount;
        }

        public void ConfigurePoolableViewController(CurrencyShopItemViewController viewController, int index)
        {
        }

        public int PoolCount
        {
            get { return Math.Min(kNumPackagesSurfaced, _favorPurchasables.Count); }
        }

        #endregion

        #region INotEnoughCurrencyDataSource implementation

        public string HeaderText {
            get {
                return AppSharedStrings.UpsellFavorTitle;
            }
        }

        public string RequiredActionText
        {
            get {
                return string.Format(AppSharedStrings.UpsellFavorBody, _currencyCount);
            }
        }

        public bool ShouldShowMultiOptionDescriptor
        {
            // Unlike the coin dialog, the multi-option descriptor is shown.
            get { return true; }
        }

        public INotEnoughCurrencyDelegate NotEnoughCurrencyDelegate
        {
            get { return this; }
        }
        #endregion

        #region Private favor selection methods
        /// <summary>
        /// items and _favorPurchasables are the same list, so the in-place sort also orders items;
        /// the ids collected below are therefore the two cheapest.
        /// </summary>
        private void GetGemPackages(List<ICurrencyShopItem> items)
        {
            _favorPurchasables = items;
            _favorPurchasables.Sort((itemA, itemB) => itemA.Price.CompareTo(itemB.Price));
            if(_trackingData != null)
            {
                List<string> packagesSurfaced = new List<string>();
                for(int i = 0; i < kNumPackagesSurfaced && i < items.Count; i++)
                {
                    packagesSurfaced.Add(items[i].ItemId.ToString());
                }
                _trackingData.Channel = kTrackingChannel;
                _trackingData.ViewName = kTrackingViewName;
                _trackingData.Action = kTrackingAction;
                _trackingData.PackagesSurfaced = packagesSurfaced;
                _trackingData.IsFunnelStart = true;
                _trackingData.CurrencyCost = _currencyCount;
                _trackingData.Send();
                // Cleared so that later calls, such as a reload, send no second "Viewed" event.
                _trackingData = null;
            }
            _currencyShopItemViewControllerPool.Refresh();
        }

        /// <summary>
        /// The view's reload button hides the error again and repeats the request.
        /// </summary>
        private void FailedToGetGemPackages()
        {
            _notEnoughCurrencyView.ShowError();
        }
        #endregion

        #region INotEnoughCurrencyDelegate implementation
        public void InitializeItemViews(RectTransform partsContainer)
        {
            _shopItemViewsContainer = partsContainer;
            // Unlike the coin dialog, a failure callback is passed, which shows the error view.
            Singleton<CurrencyPackageFactory>.Instance.GetFavorPackages(_currencyCount,
                GetGemPackages,
                FailedToGetGemPackages);
        }

        public void OnClosePressed()
        {
            _dialog.Hide();
        }

        public void OnPurchasePressed(ICurrencyShopItem item, int index)
        {
            // The overlay and the pending state of each cell go up before the purchase starts;
            // success, error and cancel all end in HandlePurchaseComplete to undo them.
            HandlePurchasePending();
            _lastPurchaseAttemptedIndex = index;
            _lastPurchaseAttemptedItem = item;

            var trackData = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>(
                    "com.belsavel.prod.iapv2"
                    );
            if (trackData != null)
            {
                trackData.Channel = kTrackingChannel;
                trackData.ViewName = kTrackingViewName;
                trackData.Action = kTrackingActionBuyClicked;
                trackData.PackageName = item.ProductId;
                trackData.IsFunnelStart = false;
                trackData.CurrencyCost = _currencyCount;
                trackData.Send();
            }

            // Store callbacks in order: success, error, cancel.
            item.Purchase(PurchaseSuccessCallback, PurchaseErrorCallback, CancelPurchaseCallback);
        }

        private void PurchaseSuccessCallback(string successMessage)
        {
            ProcessingViewController.Dismiss();
            var trackData = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>(
                "com.belsavel.prod.iapv2"
            );
            if (trackData != null)
            {
                trackData.Channel = kTrackingChannel;
                trackData.ViewName = kTrackingViewName;
                trackData.Action = kTrackingActionResponse;
                trackData.Status = kTrackingSuccess;
                trackData.PackageName = _lastPurchaseAttemptedItem.ProductId;
                trackData.IsFunnelStart = false;
                trackData.CurrencyCost = _currencyCount;
                trackData.Send();
            }

            // Set before the confirmation, so closing the dialog afterwards sends no "Dismissed"
            // event.
            _purchasedPack = true;
            // The recorded index selects the cell that was tapped; its image path and reward
            // amount feed the confirmation.
            var viewController = _currencyShopItemViewControllerPool[_lastPurchaseAttemptedIndex];
            var confirmationController = new CurrencyShopConfirmationViewController(
                viewController.ImagePath,
                viewController.RewardAmount,
                true,
                OnPurchaseConfirmationComplete);
            // OnPurchaseConfirmationComplete runs when the confirmation finishes and starts the
            // reward animation.
            CurrencyShopConfirmationViewController.Present(confirmationController, ViewPresentation.Immediate);
            HandlePurchaseComplete();
        }

        private void OnPurchaseConfirmationComplete()
        {
            // Animate!
            if (_hudView != null)
            {
                // With no HUD view, no animation runs and input is never disabled;
                // OnPurchaseComplete is then not raised by this controller either.
                var gemPosition = _hudView.GemPosition;
                var viewController = _currencyShopItemViewControllerPool[_lastPurchaseAttemptedIndex];
                // Gems fly from the tapped cell's center to the HUD gem position, using the
                // duration and multiplier exposed on the view.
                var animationController = new CurrencyShopAnimatedCoinViewController(
                    ViewManagerRegistry.MainViewManager.gameObject,
                    true,
                    _notEnoughCurrencyView.purchaseAnimationDuration,
                    _notEnoughCurrencyView.purchaseAnimationMultiplier,
                    viewController.ItemViewCenterPosition,
                    gemPosition,
                    _lastPurchaseAttemptedIndex);
                CurrencyShopAnimatedCoinViewController.Present(animationController);

                // Both canvas groups stay non-interactive until the animation-complete event turns
                // them back on.
                _hudView.GetComponent<CanvasGroup>().interactable = false;
                _notEnoughCurrencyView.GetComponent<CanvasGroup>().interactable = false;
            }
        }

        private void HandlePurchasePending()
        {
            ProcessingViewController.Present(new ProcessingViewController("ProcessingViewDialog"), ViewPresentation.Immediate);
            foreach(var shopItemViewController in _currencyShopItemViewControllerPool )
            {
                shopItemViewController.HandlePurchasePending();
            }
        }

        private void HandlePurchaseComplete()
        {
            ProcessingViewController.Dismiss();
            foreach(var shopItemViewController in _currencyShopItemViewControllerPool )
            {
                shopItemViewController.HandlePurchaseComplete();
            }
        }

        private void HandleOnAnimationComplete()
        {
            // Runs whenever the static animation event fires while this dialog is subscribed, and
            // then raises OnPurchaseComplete for outside listeners.
            _hudView.GetComponent<CanvasGroup>().interactable = true;
            _notEnoughCurrencyView.GetComponent<CanvasGroup>().interactable = true;

            OnPurchaseComplete();
        }
        #endregion

        /// <summary>
        /// Error path: sends a failed response event with the error text, shows that text in a
        /// message dialog, then resets the cells.
        /// </summary>
        private void PurchaseErrorCallback(string errorMsg)
        {
            var trackData = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>(
                    "com.belsavel.prod.iapv2"
                    );
            if (trackData != null)
            {
                trackData.Channel = kTrackingChannel;
                trackData.ViewName = kTrackingViewName;
                trackData.Action = kTrackingActionResponse;
                trackData.Status = kTrackingFailed;
                trackData.PackageName = _lastPurchaseAttemptedItem.ProductId;
                trackData.IsFunnelStart = false;
                trackData.CurrencyCost = _currencyCount;
                trackData.ErrorInfo = errorMsg;
                trackData.Send();
            }

            // Show an error message.
            var errorController = new MessageViewController(AppSharedStrings.FailMessageTitle,
                errorMsg,
                "MessageDialog");
            MessageViewController.Present(errorController, ViewPresentation.Immediate);

            HandlePurchaseComplete();
        }

        private void CancelPurchaseCallback()
        {
            // A cancel sends no tracking event; it only clears the pending state.
            HandlePurchaseComplete();
        }
    }
}
