/*
 * Presents the value pack dialog, fills it with at most three item views from a pool, and starts
 * the store purchase. On the notice path, SetNoticeMessage copies the items and creates the pool
 * only when ValuePackManager has data, and Present queues ShowView only in that case. Tracking
 * data is sent on view, buy click, purchase response and dismiss. BuyValuePack caches the package
 * name, price and product id so later reports still name the package if the pack changes, and each
 * purchase response resets that cache to placeholder text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.CurrencyShop;
using Belsavel.Game;
using Belsavel.Game.VirtualItems;
using Belsavel.JalneLio;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using Belsavel.DisplayNotice;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Controller for the value pack view.
    /// </summary>
    public class ValuePackViewController : INoticeViewController, IViewControllerPoolDelegate<ValuePackItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
    {
        /// <summary>
        /// Caps PoolCount, so items beyond the third are never shown.
        /// </summary>
        private const int kMaxPackItems = 3;

        private Dialog _dialog;
        private RectTransform _itemViewsContainer;
        private ViewControllerPool<ValuePackItemViewController> _valuePackItemViewControllerPool;
        private ReadOnlyCollection<IValuePackItem> _valuePackItems;
        /// <summary>
        /// Set only by SetNoticeMessage; the instance Present does nothing while it is false.
        /// </summary>
        private bool _showNotice;

        /// <summary>
        /// Filled by BuyValuePack and used by the purchase callbacks, and by OnViewDismiss when the
        /// pack no longer has a product.
        /// </summary>
        private string cachedTrackingPackageName;
        private string cachedTrackingPackagePrice;
        private string cachedTrackingPackageProductId;

        public ValuePackViewController()
        {
            resetCachedTrackingData();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one creates the pool right away but leaves
        /// the cached tracking strings null until BuyValuePack sets them.
        /// </summary>
        public ValuePackViewController(ReadOnlyCollection<IValuePackItem> items)
        {
            _valuePackItems = items;
            _valuePackItemViewControllerPool = new ViewControllerPool<ValuePackItemViewController>(this);
        }

        /// <summary>
        /// Queues the given controller's ShowView without checking _showNotice.
        /// </summary>
        public static void Present(ValuePackViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        public void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();
            // The dialog arrives through a callback, so _dialog stays unset until it runs. The HUD
            // push and view subscription made here are undone in OnViewDismiss.
            ViewManagerRegistry.MainViewManager.Create<Dialog>("ValuePackDialog", delegate (Dialog dialog) {
                _dialog = dialog;

                HUDStack.Instance.Push(HUDStack.State.Hidden);

                var valuePackView = _dialog.GetComponent<ValuePackView>();
                valuePackView.Configure(this);

                // Send IAPV2 tracking data for Popup Viewed
                ValuePack valuePack = GameContextModel<ValuePackMessage, ValuePackManager>.Instance.ValuePack;
                S8LogIAPTrackData iapv2TrackData = S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
                if (iapv2TrackData != null)
                {
                    iapv2TrackData.Action = "Viewed";
                    iapv2TrackData.Channel = "HUDDirectIAP";
                    iapv2TrackData.ViewName = "GameViewController";
                    // Reads StoreProduct.Title directly, relying on the pack having a resolved
                    // store product as HasData requires.
                    iapv2TrackData.PackageName = valuePack.StoreProduct.Title;
                    iapv2TrackData.IsFunnelStart = true;
                    iapv2TrackData.PackagesSurfaced = new List<string>() { valuePack.ProductId };
                    iapv2TrackData.Send();
                }

                // Associated Component
                _dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                _dialog.GetOrAddComponent<SnapshotRemovalBehavior>();

                // Event Subscription
                _dialog.SubscribeToViewEvents(this);

                // Intro animation
                _dialog.Show();
            });
        }

        /// <summary>
        /// The container is stored before Refresh because MakePoolableViewController passes it to
        /// each item view it creates.
        /// </summary>
        public void InitializeItemViews(RectTransform itemContainer)
        {
            _itemViewsContainer = itemContainer;
            _valuePackItemViewControllerPool.Refresh();
        }

        /// <summary>
        /// Undoes what ShowView set up: it removes the hidden HUD state, drops ShowView from the
        /// presentation queue, clears the pool and unsubscribes from the dialog.
        /// </summary>
        public void OnViewDismiss(GameObject view)
        {
            HUDStack.Instance.Remove(HUDStack.State.Hidden);
            ViewPresentationManager.Instance.Remove(ShowView);

            _valuePackItemViewControllerPool.Clear();

            _dialog.UnsubscribeToViewEvents(this);

            // Send IAPV2 tracking data for ValuePackView dismissed
            ValuePack valuePack = GameContextModel<ValuePackMessage, ValuePackManager>.Instance.ValuePack;
            S8LogIAPTrackData iapv2TrackData = S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
            if (iapv2TrackData != null)
            {
                iapv2TrackData.Action = "Dismissed";
                iapv2TrackData.Channel = "HUDDirectIAP";
                iapv2TrackData.ViewName = "ValuePackViewController";
                iapv2TrackData.IsFunnelStart = false;

                // Uses the live product when there is one, and otherwise the cached values, which
                // hold placeholders unless a buy was clicked and not yet answered.
                if (valuePack.StoreProduct != null && !String.IsNullOrEmpty(valuePack.ProductId))
                {
                    iapv2TrackData.PackageName = valuePack.StoreProduct.Title;
                    iapv2TrackData.PackagesSurfaced = new List<string>() { valuePack.ProductId };
                }
                else
                {
                    iapv2TrackData.PackageName = cachedTrackingPackageName;
                    iapv2TrackData.PackagesSurfaced = new List<string>() { cachedTrackingPackageProductId };
                }

                iapv2TrackData.Send();
            }
        }

        public ValuePackItemViewController MakePoolableViewController(int index)
        {
            // The third argument is true for every item but the last. With PoolCount 3 it is true
            // for indices 0 and 1 and false for 2.
            return new ValuePackItemViewController(_itemViewsContainer.gameObject, _valuePackItems[index], index < PoolCount - 1);
        }

        public void ConfigurePoolableViewController(ValuePackItemViewController viewController, int index)
        {
        }

        public int PoolCount
        {
            get
            {
                // For example, five items give 3 views and two items give 2.
                return Math.Min(kMaxPackItems, _valuePackItems.Count);
            }
        }

        public void Present(ViewPresentation type)
        {
            if(_showNotice)
            {
                ViewPresentationManager.Instance.Push(ShowView, type);
            }
        }

        public void SetNoticeMessage(INoticeMessage inputMessage)
        {
            // Without data, the pool is not created and _showNotice stays false, so Present shows
            // nothing.
            if (ValuePackManager.Instance.HasData())
            {
                _valuePackItems = ValuePackManager.Instance.ValuePack.ValuePackItems;
                _valuePackItemViewControllerPool = new ViewControllerPool<ValuePackItemViewController>(this);

                _showNotice = true;
            }
        }

        public void BuyValuePack()
        {
            // The processing dialog goes up before the purchase starts, and each of the three
            // callbacks dismisses it.
            ProcessingViewController.Present(new ProcessingViewController("ProcessingViewDialog"), ViewPresentation.Immediate);
            ValuePack valuePack = GameContextModel<ValuePackMessage, ValuePackManager>.Instance.ValuePack;

            // Cached before Purchase so every response callback reports the package that was
            // bought. The discounted price later becomes the success revenue.
            cachedTrackingPackageName = valuePack.StoreProduct.Title;
            cachedTrackingPackagePrice = valuePack.DiscountedPrice;
            cachedTrackingPackageProductId = valuePack.ProductId;

            S8LogIAPTrackData iapv2TrackData = S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
            if (iapv2TrackData != null)
            {
                iapv2TrackData.Action = "BuyClicked";
                iapv2TrackData.Channel = "HUDDirectIAP";
                iapv2TrackData.ViewName = "ValuePackViewController";
                iapv2TrackData.IsFunnelStart = false;

                iapv2TrackData.PackageName = cachedTrackingPackageName;
                iapv2TrackData.PackagesSurfaced = new List<string>() { cachedTrackingPackageProductId };
                iapv2TrackData.Send();
            }

            valuePack.StoreProduct.Purchase(SuccessCallback, ErrorCallback, CancelCallback);
        }

        public void SuccessCallback()
        {
            // Send IAPV2 tracking data for successful purchase
            S8LogIAPTrackData iapv2TrackData = S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
            if (iapv2TrackData != null)
            {
                iapv2TrackData.Action = "ResponseReceived";
                iapv2TrackData.Status = "Success";
                iapv2TrackData.ViewName = "ValuePackViewController";
                // Revenue is the cached DiscountedPrice text, either the formatted price or the
                // currency code plus the price, not a numeric value.
                iapv2TrackData.Revenue = cachedTrackingPackagePrice;
                iapv2TrackData.Channel = "HUDDirectIAP";
                iapv2TrackData.IsFunnelStart = false;

                iapv2TrackData.PackageName = cachedTrackingPackageName;
                iapv2TrackData.PackagesSurfaced = new List<string>() { cachedTrackingPackageProductId };
                iapv2TrackData.Send();
            }

            ProcessingViewController.Dismiss();
            MessageViewController purchaseMessageView =
                new MessageViewController(AppSharedStrings.ValuePackPurchaseSuccessHeader, AppSharedStrings.ValuePackPurchaseSuccessMessage);
            MessageViewController.Present(purchaseMessageView, ViewPresentation.Immediate);

            // Only success hides the value pack dialog; after an error or a cancel it stays open.
            _dialog.Hide();
            resetCachedTrackingData();
        }

        public void ErrorCallback(string message)
        {
            // Send IAPV2 tracking data for failed purchases
            S8LogIAPTrackData iapv2TrackData = S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
            if (iapv2TrackData != null)
            {
                iapv2TrackData.Action = "ResponseReceived";
                iapv2TrackData.Status = "Failed";
                iapv2TrackData.ViewName = "ValuePackViewController";
                iapv2TrackData.Channel = "HUDDirectIAP";
                iapv2TrackData.ErrorInfo = message;

                iapv2TrackData.PackageName = cachedTrackingPackageName;
                iapv2TrackData.IsFunnelStart = false;
                iapv2TrackData.PackagesSurfaced = new List<string>() { cachedTrackingPackageProductId };
                iapv2TrackData.Send();
            }

            ProcessingViewController.Dismiss();
            // The message text passed to this callback becomes the body under the shared failure
            // title.
            MessageViewController messageView = new MessageViewController(AppSharedStrings.FailMessageTitle, message);
            MessageViewController.Present(messageView, ViewPresentation.Immediate);

            resetCachedTrackingData();
        }

        public void CancelCallback()
        {
            // Send IAPV2 tracking data for canceled purchases
            S8LogIAPTrackData iapv2TrackData = S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
            if (iapv2TrackData != null)
            {
                iapv2TrackData.Action = "ResponseReceived";
                iapv2TrackData.Status = "Canceled";
                iapv2TrackData.ViewName = "ValuePackViewController";
                iapv2TrackData.Channel = "HUDDirectIAP";

                iapv2TrackData.PackageName = cachedTrackingPackageName;
                iapv2TrackData.IsFunnelStart = false;
                iapv2TrackData.PackagesSurfaced = new List<string>() { cachedTrackingPackageProductId };
                iapv2TrackData.Send();
            }

            ProcessingViewController.Dismiss();
            // Cancel shows no message; it only dismisses the processing dialog and clears the
            // cache.
            resetCachedTrackingData();
        }

        /// <summary>
        /// Placeholder text instead of null means a later dismiss report that falls back to the
        /// cache sends these strings rather than stale package data.
        /// </summary>
        private void resetCachedTrackingData()
        {
            cachedTrackingPackageName = "Invalid cached package name";
            cachedTrackingPackagePrice = "Invalid cached package price";
            cachedTrackingPackageProductId = "Invalid cached package product id";
        }
    }
}
