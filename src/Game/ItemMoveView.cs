/*
 * Panel with buy and rotate buttons for an item being placed. It forwards taps to its
 * ItemMoveViewController and takes button states from it. Like the edit panel, it is 360 wide and
 * 450 high, or 630 high for wall, wall decoration and door items.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.UI;


namespace Belsavel.Game
{
	using UI = UnityEngine.UI;
	public class ItemMoveView : MonoBehaviour, IConfigurable<ItemMoveViewController>
	{
		ItemMoveViewController _controller;

		[SerializeField]
		UI.Button _buyButton;
		
		[SerializeField]
		UI.Button _rotateButton;
		
		static float viewOrgWidth   = 360f;
		static float viewOrgHeight  = 450f;
		static float viewHeightOffset = 180f;
		
		public Vector2 screenPosition;

		public void Configure(ItemMoveViewController controller)
		{
			_controller = controller;
			gameObject.transform.position = screenPosition;
			if( _controller.IsWallItem() ) { MoveUpView(); } else { ResetView(); }		
		}

		public void SetActive(bool active)
		{
			gameObject.SetActive(active);

			// Without a CanvasGroup only the active state changes.
			if (!gameObject.HasComponent<CanvasGroup>())
			{
				return;
			}
			gameObject.GetComponent<CanvasGroup>().interactable = active;
		}

		/// <summary>
		/// Buy follows placement validity, and rotate follows the item's own rotate check.
		/// </summary>
		public void VerifyEnabled()
		{
			BuyEnabled(_controller.IsBuyEnabled());
			_rotateButton.interactable = _controller.IsRotateEnabled();
		}

		/// <summary>
		/// Public so the controller can set the buy button directly as well as through
		/// VerifyEnabled.
		/// </summary>
		public void BuyEnabled(bool isEnabled)
		{
			_buyButton.interactable = isEnabled;
		}

		public void BuyTapped()
		{
			_controller.BuyTapped();
		}
		
		public void RotateTapped() 
		{
			_controller.RotateTapped();
		}
		
		public void CancelTapped() 
		{
			_controller.CancelTapped();
		}
		
		void MoveUpView() 
		{
			gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(viewOrgWidth, viewOrgHeight + viewHeightOffset);
		}
		
		void ResetView() 
		{
			gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(viewOrgWidth, viewOrgHeight);
		}
		
	}
}
