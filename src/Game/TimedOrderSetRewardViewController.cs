/*
 * Presents the timed order set reward dialog with a guide thumbnail and a list of rewards, and
 * tells a listener when the player collects. It is the view's data source. When the view begins
 * showing, it passes its reward container to PresentRewardCells, which refreshes a pool that
 * builds one RewardViewController per reward through the delegate methods. Collecting hides the
 * dialog and then calls the listener. No HUD state is pushed, so OnViewDismiss only removes the
 * queued ShowView and unsubscribes.
 */
using UnityEngine;
using Belsavel.UI;
using System.Collections.Generic;
using Belsavel.Rewards;
using System;

namespace Belsavel.Game
{
    
    public class TimedOrderSetRewardViewController : ITimedOrderSetRewardDataSource, IViewControllerPoolDelegate<RewardViewController>, IViewEventSubscriber, IViewDismissSubscriber
    {
        Action _listenerOnCollectReward = () => { };
        TimedOrderSetRewardView _rewardView;
        Dialog _dialog;
        ViewControllerPool<RewardViewController> _rewardViewControllerPool;
        GameObject _rewardContainer;
        /// <summary>
        /// The list is kept as given, not copied; PoolCount and the delegate methods index into it
        /// on each pool refresh.
        /// </summary>
        List<IReward> _rewards;
        string _guideThumbnail;
        
        public TimedOrderSetRewardViewController(string guideThumbnail, List<IReward> rewards)
        {
            _guideThumbnail = guideThumbnail;
            _rewards = rewards;
            _rewardViewControllerPool = new ViewControllerPool<RewardViewController>(this);
        }
        
        public Action ListenerOnCollectReward
        {
            // A null assignment becomes a no-op so CollectReward can call the listener
            // unconditionally.
            set { _listenerOnCollectReward = value ?? (() => { }); }
        }
        
        public static void Present(TimedOrderSetRewardViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }
        
        void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("TimedOrderSetRewardDialog", (Dialog dialog) =>
            {
                _rewardView = dialog.GetComponent<TimedOrderSetRewardView>();
                
                _rewardView.Configure(this);
                
                _dialog = dialog;
                _dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }
        
        void Dismiss()
        {
            if (_dialog != null)
            {
                _dialog.Hide();
            }
        }
        
        public void OnViewDismiss(GameObject view)
        {   
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            // Reaches the Dialog through _rewardView, which was set in the same callback as
            // _dialog.
            _rewardView.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
        
        public string GuideImageName
        {
            get { return _guideThumbnail; }
        }
        
        public void CollectReward()
        {
            Dismiss();
            _listenerOnCollectReward();
        }
        
        public void PresentRewardCells(GameObject rewardContainer)
        {
            // The container must be stored before Refresh, because MakePoolableViewController
            // parents new cells under it.
            _rewardContainer = rewardContainer;
            _rewardViewControllerPool.Refresh();
        }
        
        public RewardViewController MakePoolableViewController(int index)
        {
            // With three rewards, PoolCount is 3 and indexes 0 to 2 map to _rewards[0] to
            // _rewards[2].
            return new RewardViewController(_rewardContainer, "TimedOrderSetRewardCell", _rewards[index]);
        }
        
        public void ConfigurePoolableViewController(RewardViewController controller, int index)
        {
            // A reused controller gets the reward for its current index.
            controller.Reward = _rewards[index];
        }
        
        public int PoolCount
        {
            get { return _rewards.Count; }
        }
    }
}
