/*
 * Per-cell controller that connects one collection cell view to the order board manager's slot at
 * Index. OrderSlot is fetched again from the manager on every access, so each property and action
 * sees the current slot, and an Index changed when a cell is reused takes effect at once. The
 * controller is the delegate for two view controller pools that build reward and requirement
 * sub-views into containers supplied by the view. Deliver, partial deliver, speed-up and discard
 * call the manager and return its success. On a currency shortfall it presents the not-enough-gems
 * screen. Rewards recorded at delivery are later passed to the reward screen.
 */
using System;
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;
using Belsavel.JalneLio;
using System.Collections.Generic;
using Belsavel.Rewards;
using Belsavel.Game.OrderBoard;

namespace Belsavel.Game
{
    public class OrderBoardCollectionElementViewController : IViewControllerPoolDelegate<RewardViewController>, IViewControllerPoolDelegate<OrderBoardRequiredItemViewController>
    {
        private const string                    kTrackingViewDetailPartial = "OrderBoardPartialOrder";
        private const string                    kTrackingViewDetailSpeedUp = "OrderBoardSpeedUp";

        OrderBoardCollectionElementView         _itemView;
        RectTransform                           _requirementContainer;
        RectTransform                           _rewardContainer;
        OrderBoardViewController                _rootViewController;
        OrderBoardCollectionViewController      _parentViewController;
        ViewControllerPool<RewardViewController>    _rewardViewControllerPool;
        ViewControllerPool<OrderBoardRequiredItemViewController>    _requirementViewControllerPool;
        /// <summary>
        /// Filled by DeliverOrder or DeliverGemOrder and read by ShowRewardView. Both remain null
        /// until a delivery has been attempted.
        /// </summary>
        List<IReward>                           _deliveredRewards;
        List<IReward>                           _deliveredLootRewards;

        public int Index { get; set; }

        /// <summary>
        /// Can be null. IsOrderSlotNull is the check callers make before using the other members.
        /// </summary>
        public AppOrderSlot OrderSlot { get { return OrderBoardManager.Instance.GetOrderSlotForIndex(Index); } }

        public bool IsOrderSlotNull { get { return OrderSlot == null; } }

        /// <summary>
        /// Requires a non-null slot; any cooldown above zero counts as refreshing.
        /// </summary>
        public bool IsSlotInCooldown { get { return OrderSlot.Cooldown > 0; } }

        public OrderBoardCollectionElementViewController(OrderBoardCollectionElementView itemView, int index,
            OrderBoardCollectionViewController parentViewController, OrderBoardViewController rootViewController)
        {
            _itemView = itemView;
            Index = index;
            _parentViewController = parentViewController;
            _rootViewController = rootViewController;

            // Both pools use this controller as their delegate through the explicit interface
            // members below.
            _rewardViewControllerPool = new ViewControllerPool<RewardViewController>(this);
            _requirementViewControllerPool = new ViewControllerPool<OrderBoardRequiredItemViewController>(this);
        }

        #region IViewControllerPoolDelegate<RewardViewController>
        
        RewardViewController IViewControllerPoolDelegate<RewardViewController>.MakePoolableViewController(int index)
        {
            // Reads the container stored by RefreshRewards, so that method must set it before the
            // pool builds reward views.
            return new RewardViewController(_rewardContainer.gameObject, "OrderBoardRewardView", OrderSlot.Rewards[index]);
        }

        void IViewControllerPoolDelegate<RewardViewController>.ConfigurePoolableViewController(RewardViewController controller, int index)
        {
            controller.Reward = OrderSlot.Rewards[index];
        }

        /// <summary>
        /// The pool size follows the current slot's reward count.
        /// </summary>
        int IViewControllerPoolDelegate<RewardViewController>.PoolCount { get { return OrderSlot.Rewards.Count; } }

        #endregion

        #region IViewControllerPoolDelegate<OrderBoardRequiredItemViewController>

        OrderBoardRequiredItemViewController IViewControllerPoolDelegate<OrderBoardRequiredItemViewController>.MakePoolableViewController(int index)
        {
            // Reads the container stored by RefreshRequirements, which sets it before refreshing
            // the pool.
            return new OrderBoardRequiredItemViewController(_requirementContainer.gameObject, OrderSlot.ItemRequirements[index], _rootViewController);
        }

        void IViewControllerPoolDelegate<OrderBoardRequiredItemViewController>.ConfigurePoolableViewController(OrderBoardRequiredItemViewController controller, int index)
        {
            controller.OrderRequiredItem = OrderSlot.ItemRequirements[index];
        }

        int IViewControllerPoolDelegate<OrderBoardRequiredItemViewController>.PoolCount { get { return OrderSlot.ItemRequirements.Count; } }

        #endregion

        /// <summary>
        /// Present leads to ShowView, then ReloadData, then the view's Configure, which picks the
        /// cell's starting state.
        /// </summary>
        public static void Present(OrderBoardCollectionElementViewController controller)
        {
            controller.ShowView();
        }

        void ShowView()
        {
            ReloadData();
        }   

        public void ReloadData()
        {
            // Passes its own forwarding method as the animation callback, so cell animation state
            // reaches the collection controller.
            _itemView.Configure(new OrderBoardCollectionElementViewConfig { controller = this, animationStateChangedCallback = OnElementAnimationStateChanged });
        }

        public void RefreshRequirements(RectTransform requirementContainer)
        {
            // Stored before Refresh because the pool's view-creation callback reads this field.
            _requirementContainer = requirementContainer;
            _requirementViewControllerPool.Refresh();
        }

        public void RefreshRewards(RectTransform rewardContainer)
        {
            _rewardContainer = rewardContainer;
            _rewardViewControllerPool.Refresh();
        }

        public void OnElementAnimationStateChanged(bool isAnimating)
        {
            _parentViewController.OnElementAnimationStateChanged(isAnimating);
        }
        
        public bool DeliverOrder()
        {
            // The slot is held in a local because OrderSlot queries the manager again, so the
            // rewards are read from the slot as it was before completion. They are recorded
            // whether or not completion succeeded.
            AppOrderSlot orderSlot = OrderSlot;

            bool success = OrderBoardManager.Instance.CompleteSlot(OrderSlot.Id);

            _deliveredRewards = orderSlot.Rewards;
            _deliveredLootRewards = orderSlot.LootRewards;

            return success;
        }

        public bool DeliverGemOrder()
        {
            AppOrderSlot orderSlot = OrderSlot;

            if (!OrderBoardManager.Instance.PartialCompleteSlot(OrderSlot.Id))
            {
                // On failure, the manager reports how much currency is missing. If the tracking
                // lookup returns null, the gems screen receives null tracking data.
                int neededCurrency = OrderBoardManager.Instance.PartialCompleteSlotCurrencyMissing(OrderSlot.Id);
                var trackingData = S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
                if (trackingData != null)
                {
                    trackingData.ViewDetail = kTrackingViewDetailPartial;
                    trackingData.TargetItemId = OrderSlot.Id;
                }

                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(neededCurrency, trackingData), ViewPresentation.Immediate);
                return false;
            }

            // Unlike DeliverOrder, rewards are recorded here only after a successful partial
            // completion.
            _deliveredRewards = orderSlot.Rewards;
            _deliveredLootRewards = orderSlot.LootRewards;

            return true;
        }

        /// <summary>
        /// Records no rewards; a successful speed-up only ends the cooldown.
        /// </summary>
        public bool SpeedUpOrder()
        {
            if (!OrderBoardManager.Instance.SpeedUpSlot(OrderSlot.Id))
            {
                int neededCurrency = OrderBoardManager.Instance.SpeedUpSlotCurrencyMissing(OrderSlot.Id);
                var trackingData = S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
                if (trackingData != null)
                {
                    trackingData.ViewDetail = kTrackingViewDetailSpeedUp;
                    trackingData.TargetItemId = OrderSlot.Id;
                }

                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(neededCurrency, trackingData), ViewPresentation.Immediate);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The discard request always goes to the manager first. If the view is gone, false is
        /// returned so no animation is triggered.
        /// </summary>
        public bool DiscardOrder()
        {
            bool success = OrderBoardManager.Instance.DiscardSlot(OrderSlot.Id);

            if (_itemView == null)
            {
                return false;
            }

            return success;
        }

        /// <summary>
        /// Shows the rewards recorded by the most recent delivery call on this controller.
        /// </summary>
        public void ShowRewardView(Action rewardClaimedDelegate)
        {
            var rewardViewController = new OrderBoardRewardViewController(rewardClaimedDelegate, _deliveredRewards, _deliveredLootRewards);
            OrderBoardRewardViewController.Present(rewardViewController, ViewPresentation.Immediate);        
        }

        public void ShowDeleteConfirmView(Action deleteConfirmDelegate)
        {
            var deleteConfirmViewController = new OrderBoardDeleteConfirmViewController(deleteConfirmDelegate, OrderSlot);
            OrderBoardDeleteConfirmViewController.Present(deleteConfirmViewController, ViewPresentation.Immediate);        
        }
    }
}
