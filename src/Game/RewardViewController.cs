/*
 * Loads a RewardView prefab under a parent object and fills it from an IReward. Present
 * instantiates the prefab asynchronously; the callback stores the view and its RectTransform, then
 * calls Refresh. Dismiss destroys the view.
 */
using System;
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Rewards;

namespace Belsavel.Game
{
	public class RewardViewController : IPoolableViewController
	{
		private GameObject _parentObject;
		private string _prefabName;
		private RewardView _rewardView;

		public RewardViewController(GameObject parentObject, string prefabName, IReward reward) : base()
		{
			this._parentObject = parentObject;
			this._prefabName = prefabName;
			Reward = reward;
		}


		/// <summary>
		/// Null until the prefab callback has run.
		/// </summary>
		public RectTransform RewardViewTransform { get; private set; }

		public void Present()
		{
			ShowView();
		}

		/// <summary>
		/// Setting a new reward does not update the view until Refresh is called.
		/// </summary>
		public IReward Reward { private get; set;}

		public void Refresh()
		{
			// Refresh does nothing until both a reward and the loaded view exist.
			if (Reward != null && _rewardView != null)
			{
				string imageUrl;
				// The large sprite name is preferred; a null or empty one falls back to
				// DisplaySpriteName().
				if (string.IsNullOrEmpty(Reward.DisplaySpriteNameLarge)) 
				{
					imageUrl = Reward.DisplaySpriteName();
				}
				else
				{
					imageUrl = Reward.DisplaySpriteNameLarge;
				}
				_rewardView.Configure(new RewardViewConfig() {
						rewardImageURL = imageUrl,
						rewardAmountText = Reward.Count().ToString(),
						rewardInfoText = Reward.DisplayText()});
			}
		}

		public void Dismiss()
		{
			if (_rewardView != null)
			{
				GameObject.Destroy(_rewardView.gameObject);
				_rewardView = null;
			}
		}

		private void ShowView()
		{
			PrefabLoader.InstantiateOnObject(_parentObject, _prefabName, (GameObject obj) => {
				_rewardView = obj.GetComponent<RewardView>();
				RewardViewTransform = _rewardView.GetComponent<RectTransform>();
				Refresh();
			});
		}
	}
}
