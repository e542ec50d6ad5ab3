/*
 * Shows one required part: its sprite, a quantity label, and either a normal or a locked
 * container. Configure sets all of these from a PartsNeededItemViewConfig, which
 * PartsNeededItemViewController builds from a ConstructablePart.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// Represents an item that gets displayed in the item requirement list.
	/// </summary>
	public class PartsNeededItemView : MonoBehaviour, IConfigurable<PartsNeededItemViewConfig>
	{
		#region Inputs

		[SerializeField]
		private UnityEngine.UI.Image _itemImage;

		[SerializeField]
		private FontController _quantityLabel;

		[SerializeField]
		private FontController _lockedLabel;

		[SerializeField]
		private RectTransform _completedImage;

		[SerializeField]
		private RectTransform _lockedContainer;

		[SerializeField]
		private RectTransform _normalContainer;

		#endregion

		#region MonoBehaviour

		#endregion

		#region IConfigurable

		// Sets up the view with given data
		public void Configure(PartsNeededItemViewConfig config)
		{
			// Sets up image
			_itemImage.AsyncLoadSprite (config.imageName);

			// The completed image appears once no parts are needed, and the locked and normal
			// containers are always opposite.
			_completedImage.gameObject.SetActive(!config.needsParts);
			_lockedContainer.gameObject.SetActive(config.isLocked);
			_normalContainer.gameObject.SetActive(!config.isLocked);

			// Example: when amountOwned is 3 and amountNeeded is 5, the "PARTS:QUANTITY_NEEDED"
			// format receives both numbers; when the owned amount is hidden, the label is just
			// "5".
			if (config.showAmountOwned) {
				_quantityLabel.text = GameContextModel<Belsavel.Core.GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("PARTS:QUANTITY_NEEDED", config.amountOwned, config.amountNeeded);
			} else {
				_quantityLabel.text = config.amountNeeded.ToString();
			}

			// The locked label is written only when the part is locked, so an unlocked view keeps
			// its old text inside the hidden locked container.
			if (config.isLocked) {
				_lockedLabel.text = GameContextModel<Belsavel.Core.GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("PARTS:LOCKED_LEVEL", config.minLevel);
			}
		}

		#endregion
	}
}
