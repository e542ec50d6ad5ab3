/*
 * Dialog content for a reward. Configure stores the data source and loads the guide image, and
 * when the dialog begins showing, the data source fills the reward container with cells. The
 * collect button forwards to the data source. Show-begin events come from a ViewShowHideHelper
 * that the view registers with in Awake and leaves in OnDestroy.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine.UI;
using System;

namespace Belsavel.Game
{
    public class TimedOrderSetRewardView : MonoBehaviour, IConfigurable<ITimedOrderSetRewardDataSource>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        ITimedOrderSetRewardDataSource _dataSource;
        [SerializeField] private Image _guideImage;
        [SerializeField] private GameObject _rewardContainer;
        
        public void Configure(ITimedOrderSetRewardDataSource dataSource) 
        {
            _dataSource = dataSource;
            _guideImage.AsyncLoadSprite(_dataSource.GuideImageName);
        }

        void Awake()
        {
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        /// <summary>
        /// TimedOrderSetRewardViewController calls Configure before Show, so _dataSource is set by
        /// the time the cells are requested.
        /// </summary>
        public void OnViewShowBegin(GameObject view) 
        {   
            _dataSource.PresentRewardCells(_rewardContainer);
        }
        
        public void OnCollectButtonPressed()
        {
            _dataSource.CollectReward();
        }
    }
}
