/*
 * Panel of store, rotate, sell and confirm buttons for an item being edited. Every tap is
 * forwarded to its ItemEditViewController, which also decides which buttons are interactable.
 * Configure must run before VerifyEnabled or any tap, because all of them use the controller it
 * stores.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.CellBoard
{
	using UI = UnityEngine.UI;
	public class ItemEditView : MonoBehaviour, IConfigurable<ItemEditViewController>
	{
		/// <summary>
		/// Panel size in UI units. Wall-type items get a taller panel, 450 + 180 = 630 high, and
		/// the width stays 360.
		/// </summary>
		static float viewOrgWidth = 360f;
		static float viewOrgHeight = 450f;
		static float viewHeightOffset = 180f;
		
		[SerializeField]
		UI.Button _storeButton;

		[SerializeField]
		UI.Button _rotateButton;

		[SerializeField]
		UI.Button _sellButton;

		[SerializeField]
		UI.Button _confirmButton;
		
		ItemEditViewController _controller;

		public Vector2 screenPosition;

		public void Configure(ItemEditViewController controller)
		{
			_controller = controller;
			gameObject.transform.position = screenPosition;
			if( _controller.IsWallItem() )
			{
				MoveUpView();
			}
			else
			{
				ResetView();
			}		
		}

		public void SetActive(bool active)
		{
			gameObject.SetActive(active);

			// The CanvasGroup is optional; without it only the active state changes.
			if (!gameObject.HasComponent<CanvasGroup>())
			{
				return;
			}
			gameObject.GetComponent<CanvasGroup>().interactable = active;
		}

		/// <summary>
		/// Re-reads each enable check from the controller, so call it again after anything that can
		/// change placement or item state.
		/// </summary>
		public void VerifyEnabled()
		{
			_storeButton.interactable = _controller.IsStoreEnabled();
			_rotateButton.interactable = _controller.IsRotateEnabled();
			_sellButton.interactable = _controller.IsSellEnabled();
			_confirmButton.interactable = _controller.IsConfirmEnabled();
		}

		public void RotateTapped()
		{
			_controller.RotateTapped();
		}

		public void StoreTapped()
		{
			_controller.StoreTapped();
		}

		public void SellTapped()
		{
			_controller.SellTapped();
		}

		public void ConfirmTapped()
		{
			_controller.ConfirmMove();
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
