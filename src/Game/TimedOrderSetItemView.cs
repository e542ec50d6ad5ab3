/*
 * Data and view for one timed order cell. The controller fills a TimedOrderSetItemViewData and
 * passes it to Configure, which sets labels, state objects and the thumbnail; the two buttons call
 * back into that data with the element's Index.
 */
using System;

using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	public class TimedOrderSetItemViewData
	{
	    /// <summary>
	    /// Default to empty actions so a press before real handlers are set does nothing.
	    /// </summary>
	    public System.Action<int> PerformAction = a => { };
	    public System.Action<int> BuyItem = a => { };
		public bool IsCompleted;
		public bool InProgress;
		public bool IsOnCooldown;
		public int FavorCostSpeedUp;
		public string ItemImageName;
		public string QuantityLabel;
		public string ActionLabel;
	}
	
	public class TimedOrderSetItemView : MonoBehaviour, IConfigurable<TimedOrderSetItemViewData>, ICollectionViewElement
	{
		[SerializeField]
		private Image _itemImage;
		[SerializeField]
		private FontController _quantityLabel;
		[SerializeField]
		private FontController _speedUpLabel;
		[SerializeField]
		private FontController _actionLabel;
		[SerializeField]
		private GameObject _completedState;
		[SerializeField]
		private GameObject _progressState;
		[SerializeField]
		private GameObject _quantityContainer;
		TimedOrderSetItemViewData _dataSource;

		
		#region --- ICollectionViewElement ---
		public int Index { get; set; }
        #endregion

        public void Configure(TimedOrderSetItemViewData data)
		{
			_dataSource = data;
			_quantityLabel.text = _dataSource.QuantityLabel;
			_speedUpLabel.text = string.Format("{0}", _dataSource.FavorCostSpeedUp);
			_actionLabel.text = _dataSource.ActionLabel;
			_completedState.SetActive(_dataSource.IsCompleted);
			_progressState.SetActive(_dataSource.InProgress);
			// The quantity container hides during cooldown; completed and progress states follow
			// their own flags, so both can be hidden at once.
			_quantityContainer.SetActive(!_dataSource.IsOnCooldown);
			_itemImage.AsyncLoadSprite(_dataSource.ItemImageName, null);
		}

		public void OnActionButtonPressed()
		{
			_dataSource.PerformAction(Index);
		}

		public void OnBuyButtonPressed()
		{
			_dataSource.BuyItem(Index);
		}
	}
}
