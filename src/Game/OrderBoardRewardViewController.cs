/*
 * Joins rewards and loot into one list and shows them in "OrderBoardRewardDialog" through a
 * TimedOrderSetRewardView that uses this controller as its data source. When the view calls
 * PresentRewardCells with its container, the pool, created with this controller as its delegate,
 * is refreshed and calls back PoolCount, MakePoolableViewController and
 * ConfigurePoolableViewController, which all index the same joined list. Present queues ShowView;
 * dismissal removes it and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Game.OrderBoard;
using Belsavel.Rewards;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Shows what a delivered order earned, its rewards and then its loot, one cell each, beside the
    /// order board's guide. Collecting hides the dialog and then calls onClaimed.
    /// </summary>
    public class OrderBoardRewardViewController : ITimedOrderSetRewardDataSource, IViewControllerPoolDelegate<RewardViewController>, IViewEventSubscriber, IViewDismissSubscriber
    {
        private const string kDialogName = "OrderBoardRewardDialog";
        private const string kRewardCellName = "OrderBoardRewardView";

        private readonly Action _onClaimed;
        private readonly List<IReward> _rewards;
        private readonly ViewControllerPool<RewardViewController> _rewardViewControllerPool;
        private Dialog _dialog;
        private GameObject _rewardContainer;

        public OrderBoardRewardViewController(Action onClaimed, List<IReward> rewards, List<IReward> lootRewards)
        {
            _onClaimed = onClaimed;
            // Concat keeps order: two rewards and one loot give indices 0 and 1 for the rewards
            // and 2 for the loot. Either list being null throws here.
            _rewards = rewards.Concat(lootRewards).ToList();
            _rewardViewControllerPool = new ViewControllerPool<RewardViewController>(this);
        }

        public static void Present(OrderBoardRewardViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>(kDialogName, (Dialog dialog) =>
            {
                _dialog = dialog;
                // Before Show: the view builds the cells when showing begins.
                dialog.GetComponent<TimedOrderSetRewardView>().Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
        }

        public string GuideImageName
        {
            get
            {
                // Uses the first item in the item list that has an order-board part; with none,
                // the guide image name is null.
                AppItemMessage board = AppItemList.Instance.Items.FirstOrDefault(item => item.OrderBoardItem != null);
                return board == null ? null : board.OrderBoardItem.GetNpcFullFileName();
            }
        }

        public void CollectReward()
        {
            _dialog.Hide();
            _onClaimed();
        }

        public void PresentRewardCells(GameObject rewardContainer)
        {
            // The container must be stored before Refresh, because MakePoolableViewController
            // builds each cell inside it.
            _rewardContainer = rewardContainer;
            _rewardViewControllerPool.Refresh();
        }

        public RewardViewController MakePoolableViewController(int index)
        {
            // Each new cell is built in the stored container from the cell prefab name and the
            // reward at index.
            return new RewardViewController(_rewardContainer, kRewardCellName, _rewards[index]);
        }

        public void ConfigurePoolableViewController(RewardViewController controller, int index)
        {
            // A controller the pool already has only gets the reward for its new index.
            controller.Reward = _rewards[index];
        }

        public int PoolCount
        {
            get { return _rewards.Count; }
        }
    }
}
