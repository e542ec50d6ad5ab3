/*
 * Shows a reward's amount, image and info text from a RewardViewConfig; any serialized field left
 * unassigned is skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class RewardView : MonoBehaviour, IConfigurable<RewardViewConfig>, ICollectionViewElement
	{
		[SerializeField]
		private FontController _amountLabel;

		[SerializeField]
		private UnityEngine.UI.Image _rewardImage;

		[SerializeField]
		private FontController _rewardInfoLabel;

		/// <summary>
		/// Required by ICollectionViewElement; nothing in this class reads it.
		/// </summary>
		public int Index { get; set; }

		public void Configure(RewardViewConfig config)
		{
			if (_amountLabel != null)
			{
				_amountLabel.text = config.rewardAmountText;
			}

			if (_rewardImage != null)
			{
				_rewardImage.AsyncLoadSprite(config.rewardImageURL);
			}

			if (_rewardInfoLabel != null)
			{
				_rewardInfoLabel.text = config.rewardInfoText;
			}
		}
	}
}
