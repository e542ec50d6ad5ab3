/*
 * Sell confirmation dialog content that shows the item's image, name and selling price from its
 * controller and forwards confirm and close presses to it.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.UI;


namespace Belsavel.Game
{
	using UI = UnityEngine.UI;
	public class ConfirmSellView : MonoBehaviour, IConfigurable<ConfirmSellViewController>
	{
		[SerializeField]
		UI.Image _itemImage;

		[SerializeField]
		FontController _nameText;

		[SerializeField]
		FontController _sellAmountText;

		ConfirmSellViewController _controller;

		/// <summary>
		/// Reads the controller in Start, so Configure must have been called before the view's
		/// first update.
		/// </summary>
		void Start()
		{
			_itemImage.AsyncLoadSprite(_controller.GetImagePath(), null);
			_nameText.text = _controller.GetName();
			_sellAmountText.text = _controller.GetSellAmount().ToString();
		}

		public void Configure(ConfirmSellViewController controller)
		{
			_controller = controller;
		}

		public void OnConfirmPressed()
		{
			_controller.ConfirmSell();
		}

		public void OnClosePressed()
		{
			_controller.CloseDialog();
		}

	}
}
