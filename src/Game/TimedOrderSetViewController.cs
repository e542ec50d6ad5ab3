/*
 * Controller behind TimedOrderSetView that implements ITimedOrderSetDataSource on top of an
 * IAppTimedOrderSetUI. It turns view presses into game actions, tracking events and follow-up
 * dialogs. Present queues ShowView with the ViewPresentationManager. ShowView reuses or creates
 * the popup, subscribes to order-set refresh events, pushes the HUD currency state and configures
 * the view with this controller. Most state changes end in RefreshView, which reconfigures the
 * whole view. OnViewDismiss undoes the subscriptions, HUD state, presentation entry and added
 * components from ShowView. The controller also supplies a pool of reward icon controllers sized
 * by the data source's loot reward icons.
 */
using Belsavel.Animators;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using Belsavel.JalneLio;
using Belsavel.Game.Tutorials;
using Belsavel.Tutorials;
using Belsavel.Rewards;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Game
{
    public class TimedOrderSetViewController : ITimedOrderSetDataSource, IViewControllerPoolDelegate<TimedOrderSetRewardIconViewController>, IViewEventSubscriber, IViewDismissSubscriber
    {
        /// <summary>
        /// IAP tracking view details that tell a gem shortfall from buying all orders apart from
        /// one from speeding up the cooldown.
        /// </summary>
        private const string kTrackingViewDetail = "TimedOrderSetBuy";
        private const string kTrackingViewCooldownBuy = "TimedOrderSetCooldownBuy";
        
        TimedOrderSetView _view;
        ReusableView _reusableView;
        /// <summary>
        /// Duration handed to the highlight action when jumping from an order to its appliance.
        /// </summary>
        float kMakeActionFloatingArrowDuration = 3f;

        TimedOrderSetItemCollectionViewController _itemCollectionViewController;
        ViewControllerPool<TimedOrderSetRewardIconViewController> _rewardIconViewControllerPool;
        GameObject _rewardContainer;
        /// <summary>
        /// Order set model that every data source property and action reads through.
        /// </summary>
        IAppTimedOrderSetUI _dataSource;

        
        #region Listener-Actions
        /// <summary>
        /// Listeners start as no-op delegates and the setters turn null into a no-op, so the call
        /// sites need no null check.
        /// </summary>
        Action _listenerOnSendOrder = () => { };
        public Action ListenerOnSendOrder
        {
            set { _listenerOnSendOrder = value ?? (() => {}); }
        }
        
        Action _listenerOnBuyAll = () => { };
        public Action ListenerOnBuyAll
        {
            set { _listenerOnBuyAll = value ?? (() => {}); }
        }
        
        Action _listenerOnUpgrade = () => { };
        public Action ListenerOnUpgrade
        {
            set { _listenerOnUpgrade = value ?? (() => {}); }
        }
        #endregion

        public TimedOrderSetViewController(IAppTimedOrderSetUI dataSource)
        {
            _dataSource = dataSource;
            // The pool gets this as its delegate, so PoolCount and MakePoolableViewController
            // decide which reward icons exist.
            _rewardIconViewControllerPool = new ViewControllerPool<TimedOrderSetRewardIconViewController>(this);
        }

        public static void Present(TimedOrderSetViewController controller, ViewPresentation type)
        {
            // Pushes ShowView as a delegate. OnViewDismiss removes an equal delegate, and delegate
            // equality matches on target and method.
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        public void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();
            
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("TimedOrderSetPopup", (popup) =>
            {
                // A new set is requested if needed before Configure, so the view reads its state.
                _dataSource.RequestNewTimedOrderSetIfNecessary();
                _dataSource.AttachOrderSetRefreshedEvent(OnOrderSetRefreshed);
                // Stored so Dismiss can hide the popup and OnViewDismiss can unsubscribe. It is
                // cleared again on dismiss.
                _reusableView = popup;
                
                Singleton<HUDStack>.Instance.Push(HUDStack.State.ExtraCurrencyView);

                _view = popup.GetComponent<TimedOrderSetView>();
                _view.Configure(this);
                
                popup.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                popup.GetOrAddComponent<SnapshotRemovalBehavior>();
                
                // This subscription is what makes OnViewDismiss run when the popup goes away.
                popup.SubscribeToViewEvents(this);
                
                popup.Show();
                
                // Tracks a new order set only once: the flag is cleared on the first show after a
                // timer refresh.
                if (_dataSource.IsFirstTimeAfterTimerRefresh)
                {
                    TrackNewOrderSet();
                    _dataSource.IsFirstTimeAfterTimerRefresh = false;
                }
            });
        }

        void Dismiss()
        {
            // After OnViewDismiss clears the reference, further Dismiss calls do nothing.
            if (_reusableView != null)
            {
                this._reusableView.Hide();
            }
        }

        void RefreshView()
        {
            // Configure presents items but not reward cells, so the rewards are refreshed
            // separately.
            _view.Configure(this);
            _view.RefreshRewardIconCells();
        }

        void TrackNewOrderSet()
        {
            var track = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);
            // Tracking data may be null, in which case nothing is sent.
            if (track != null)
            {
                track.ChannelName = "StartOrderSet";
                track.ViewName = "MainDialog";
                track.Action = "View";
                track.OrderSetDifficulty = _dataSource.GetScheduleIndex();
                track.Send();
            }
        }

        public void OnViewDismiss(GameObject view)
        {
            _dataSource.DetachOrderSetRefreshedEvent(OnOrderSetRefreshed);

            // Clearing the pool makes the reward icon controllers get rebuilt on the next show.
            _rewardIconViewControllerPool.Clear();

            Singleton<HUDStack>.Instance.Remove(HUDStack.State.ExtraCurrencyView);
            Singleton<ViewPresentationManager>.Instance.Remove(this.ShowView);
            
            view.RemoveComponent<AndroidBackDefaultHideBehavior>();
            view.RemoveComponent<SnapshotRemovalBehavior>();
            
            _reusableView.UnsubscribeToViewEvents(this);
            // Dropping the reference makes later Dismiss calls do nothing.
            _reusableView = null;
        }

        #region OrderListAction

        void ListenOnItemPerformAction(IAppTimedOrder order)
        {
            // Centres and highlights the appliance for one of the order's requirements, then
            // closes the popup.
            var action = new GameActionCenterAndHighlightAssociatedAppliance(order.GetAnyRequirement().ItemId, kMakeActionFloatingArrowDuration);
            action.Execute();
            Dismiss();
        }

        void ListenOnBuyOrder(IAppTimedOrder order)
        {
            // Buying one order only updates the deliver and buy-all buttons, not the whole view.
            _view.RefreshPurchaseButtons();
        }

        void ListenOnCollectReward()
        {
            RefreshView();
        }

        void ListenOnConfirmRefresh()
        {
            // The view refreshes only when the data source reports that the refresh succeeded.
            if (_dataSource.RefreshOrderSet())
            {
                RefreshView();
            }
        }

        void OnOrderSetRefreshed()
        {
            RefreshView();
        }

        #endregion

        #region ITimedOrderSetDataSource Interface
        public bool IsDeliverable
        {
            // IsDeliverable and CanBuyAll both need no cooldown and no expiry, and they split on
            // completeness, so at most one of them is true.
            get { return _dataSource.IsComplete() && !OnCooldown && !IsExpired; }
        }
        public bool CanBuyAll
        {
            get { return !_dataSource.IsComplete() && !OnCooldown && !IsExpired; }
        }
        public bool OnCooldown
        {
            // A cooldown with no time left does not count: IsOnCooldown true with CooldownTimeLeft
            // 0 gives false.
            get { return _dataSource.IsOnCooldown() && CooldownTimeLeft > 0L; }
        }
        public bool IsExpired
        {
            get { return _dataSource.IsExpired(); }
        }
        public bool IsOrderSetReady
        {
            get { return _dataSource.IsOrderSetReady(); }
        }
        public int BuyAllFavorCost
        {
            get { return _dataSource.GetFavorSpeedupCostForOrderSet(); }
        }

        public long TimeLeft
        {
            get { return _dataSource.TimeLeft(); }
        }
        public long CooldownTimeLeft
        {
            get { return _dataSource.CooldownTimeLeft(); }
        }

        public bool ShouldShowCooldownOverlay
        {
            // The overlay covers both cooldown and expiry. HeaderLabel and CooldownDescription
            // pick the cooldown text only while OnCooldown, and the expire text otherwise.
            get { return OnCooldown || IsExpired; }
        }
        public bool ShouldShowTimerContainer
        {
            // Shown only for a set that is ready and not expired.
            get { return IsExpired ? false : IsOrderSetReady; }
        }

        public string HeaderLabel
        {
            get
            {
                if (OnCooldown)
                {
                    return GameContextModel<Belsavel.Core.GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("TIMED_ORDER_SET:MAIN:HEADER_COOLDOWN");
                }

                return GameContextModel<Belsavel.Core.GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("TIMED_ORDER_SET:MAIN:HEADER_EXPIRE");
            }
        }

        public string CooldownDescription
        {
            get
            {
                if (OnCooldown)
                {
                    return GameContextModel<Belsavel.Core.GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("TIMED_ORDER_SET:COOLDOWN_TEXT");
                }

                return GameContextModel<Belsavel.Core.GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("TIMED_ORDER_SET:EXPIRE_TEXT");
            }
        }

        public void PresentItemCollectionView(TimedOrderSetItemCollectionView collectionView)
        {
            // Each call builds a new item collection controller that replaces the previous one,
            // and wires its listeners before presenting.
            _itemCollectionViewController = new TimedOrderSetItemCollectionViewController(collectionView, _dataSource);
            _itemCollectionViewController.ListenerOnItemPerformAction = this.ListenOnItemPerformAction;
            _itemCollectionViewController.ListenerOnExpiredBuy = this.Dismiss;
            _itemCollectionViewController.ListenerOnItemBuy = ListenOnBuyOrder;
            TimedOrderSetItemCollectionViewController.Present(_itemCollectionViewController);
        }

        public void HandleCooldownComplete()
        {
            RefreshView();
        }

        public void HandleExpireComplete()
        {
            RefreshView();
        }

        public void ClosePressed()
        {
            Dismiss();
        }

        public void ShowPrizes()
        {
            Dismiss();
            
            var action = new GameActionHighlightCategoryInMarket(_dataSource.GetPrizeShopCategoryIndex());
            action.Execute();
        }

        public void BuyAll()
        {
            // Tracking happens before any check, so expired or unaffordable attempts are tracked
            // too.
            var track = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);
            if (track != null)
            {
                track.ChannelName = "GemSpend";
                track.ViewName = "FinishAllButton";
                track.Action = "Click";
                track.OrderSetDifficulty = _dataSource.GetScheduleIndex();
                track.Send();
            }

            // For an expired set, shows a message whose close dismisses the popup, and buys
            // nothing.
            if (PresentExpiredMessageIfPossible()) return;

            if (_dataSource.CompleteOrdersetWithFavor())
            {
                _listenerOnBuyAll();
                RefreshView();
            }
            else
            {
                // Completing with favor failed, so the missing cost goes to the not-enough-gems
                // dialog.
                int gemCost = _dataSource.GetMissingFavorSpeedupCostForOrderSet();
                var iapTracker = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
                if (iapTracker != null)
                {
                    iapTracker.ViewDetail = kTrackingViewDetail;
                }

                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(gemCost, iapTracker), ViewPresentation.Immediate);
            }
        }

        public void SendOrders()
        {
            if (PresentExpiredMessageIfPossible()) return;

            // On success, runs the send listener, tracks completion and opens the reward dialog,
            // whose collect refreshes this view. A false result does nothing.
            if (_dataSource.CompleteOrderSet())
            {
                _listenerOnSendOrder();

                var track = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);
                if (track != null)
                {
                    track.ChannelName = "CompleteOrderSet";
                    track.ViewName = "OrderSetCompleteDialog";
                    track.Action = "View";
                    track.OrderSetDifficulty = _dataSource.GetScheduleIndex();
                    track.Send();
                }
                var rewardViewController = new TimedOrderSetRewardViewController(_dataSource.GuideThumbnail, _dataSource.GetLootRewards())
                {
                    ListenerOnCollectReward = this.ListenOnCollectReward
                };
                
                TimedOrderSetRewardViewController.Present(rewardViewController, ViewPresentation.Immediate);
            }
        }

        bool PresentExpiredMessageIfPossible()
        {
            // Returns true only after showing the expired message, which tells callers to stop.
            if (_dataSource.IsExpired())
            {
                Action handleClosePressed = this.Dismiss;
                MessageViewController.Present(new MessageViewController(GameContextModel<Belsavel.Core.GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("TIMED_ORDER_SET:EXPIRED_HEADER"),
                                                                        GameContextModel<Belsavel.Core.GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("TIMED_ORDER_SET:EXPIRED_BODY"),
                                                                        "MessageDialog",
                                                                        null,
                                                                        null,
                                                                        handleClosePressed,
                                                                        null,
                                                                        false), ViewPresentation.Immediate);
                return true;
            }

            return false;
        }

        public void Upgrade()
        {
        }

        public void RefreshOrders()
        {
            // Only shows a confirmation with the refresh cost. The actual refresh happens in
            // ListenOnConfirmRefresh.
            TimedOrderSetRefreshConfirmViewController.Present(new TimedOrderSetRefreshConfirmViewController(_dataSource.GetFavorSpeedupCostRefreshOrderset())
            {
                ListenerOnConfirmRefresh = this.ListenOnConfirmRefresh
            }, ViewPresentation.Immediate);
        }

        public void PresentRewardCells(GameObject rewardContainer)
        {
            // The container must be stored before the refresh, because MakePoolableViewController
            // passes _rewardContainer to each new icon controller.
            _rewardContainer = rewardContainer;
            _rewardIconViewControllerPool.Refresh();
        }

        public void ShowInfo()
        {
            var viewController = new TimedOrderSetTutorialViewController(true, false, false);
            TimedOrderSetTutorialViewController.Present(viewController, ViewPresentation.Immediate);
        }

        public void SpeedUpCooldown()
        {
            // The speed-up and its costs come from the AppTimedOrdersetManager singleton rather
            // than _dataSource, and this event carries no OrderSetDifficulty.
            var track = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);
            if (track != null)
            {
                track.ChannelName = "GemSpend";
                track.ViewName = "ResetTimerButton";
                track.Action = "Click";
                track.Send();
            }

            if (Singleton<AppTimedOrdersetManager>.Instance.SpeedUpCooldown())
            {
                RefreshView();
            }
            else
            {
                int gemCost = Singleton<AppTimedOrdersetManager>.Instance.GetMissingFavorSpeedupCooldown();
                var iapTracker = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
                if (iapTracker != null)
                {
                    iapTracker.ViewDetail = kTrackingViewCooldownBuy;
                }
                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(gemCost, iapTracker), ViewPresentation.Immediate);
            }
        }
        #endregion
        
        

        public int FavorCostToSpeedUpCooldown
        {
            get { return Singleton<AppTimedOrdersetManager>.Instance.GetFavorCostToSpeedUpCooldown(); }
        }

        #region IViewControllerPoolDelegate Interface

        public TimedOrderSetRewardIconViewController MakePoolableViewController(int index)
        {
            // The index points into GetLootRewardIcons, whose Count is PoolCount, so indices run
            // from 0 to PoolCount - 1.
            return new TimedOrderSetRewardIconViewController(_rewardContainer, "TimedOrderSetRewardIconCell", _dataSource.GetLootRewardIcons()[index]);
        }

        public void ConfigurePoolableViewController(TimedOrderSetRewardIconViewController controller, int index)
        {

        }

        public int PoolCount
        {
            get { return _dataSource.GetLootRewardIcons().Count; }
        }

        #endregion
    }
}
