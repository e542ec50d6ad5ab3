/*
 * Drives the edit panel for one editable item. Present queues ShowView with the presentation
 * manager, which reuses or creates the panel, binds it, makes it follow the item's transform and
 * subscribes for dismiss events. Taps coming back from the view end editing through the item and
 * the game mode manager, raising OnItemEditFinished first. Confirm and cancel hand off to the
 * callbacks given at construction, while selling goes through a separate confirmation dialog.
 * OnViewDismiss undoes the registration and following set up in ShowView.
 */
using System;
using UnityEngine;

using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.GameModes;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
	public class ItemEditViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		/// <summary>
		/// Initialised with an empty handler so it can be raised without a null check even when
		/// nothing has subscribed.
		/// </summary>
		public static event System.Action OnItemEditFinished = () => {};

		ReusableView _reusableView;
		ItemEditView _itemEditView;
		IEditableItem _item;
		System.Action _positionConfirmedCallback;
		System.Action _positionCancelledCallback;
		const string kFloatingTextPrefab = "FloatingText";

		public ItemEditViewController(IEditableItem inItem, Action positionConfirmedCallback, Action positionCancelledCallback)
		{
			_item = inItem;
			_positionConfirmedCallback = positionConfirmedCallback;
			_positionCancelledCallback = positionCancelledCallback;
		}

		public void Present(ViewPresentation type)
		{
			ViewPresentationManager.Instance.Push(ShowView, type);
		}

		void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("ItemEditView", (reusableView) => {
				_reusableView = reusableView;
				_itemEditView = reusableView.GetComponent<ItemEditView>();
				_itemEditView.Configure(this);
				// Configure runs before VerifyEnabled because the button checks go through the
				// controller reference it stores.
				_itemEditView.VerifyEnabled();
				SetToFollow(_item.ObjectTransform);
				_reusableView.SubscribeToViewEvents(this);
				_reusableView.Show();
			});
		}

		public void SetActive(bool active)
		{
			if(_itemEditView != null)
			{
				_itemEditView.SetActive(active);
				// Button states are refreshed on reactivation, since placement may have changed
				// while the panel was hidden.
				if(active)
				{
					_itemEditView.VerifyEnabled();
				}
			}
		}

		public void Dismiss()
		{
			if(_reusableView != null)
			{
				_reusableView.Hide();
			}
		}

		public void Configure(MonoBehaviour data)
		{
			_item = (IEditableItem)data;
		}

		public void OnViewDismiss(GameObject view)
		{
			// Pairs with the Push in Present. The follow component added in SetToFollow is
			// removed, so the next ShowView on a reused panel starts without one.
			ViewPresentationManager.Instance.Remove(ShowView);
			_reusableView.UnsubscribeToViewEvents(this);
			_reusableView = null;
			if(_itemEditView != null)
			{
				_itemEditView.gameObject.RemoveComponent<FollowTransformUIObject>();
			}
		}

		public bool IsWallItem()
		{
			// Wall, wall decoration and door items count as wall items, and an id missing from the
			// item list counts as not a wall item.
			AppItemMessage itemMessage = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(_item.ItemId);
			if(itemMessage == null)
			{
				return false;
			}
			
			if(itemMessage.IsWall || itemMessage.IsWallDeco || itemMessage.IsDoor)
			{
				return true;
			}
			return false;
		}

		public bool IsStoreEnabled()
		{
			return _item.CanStoreEditableItem();
		}

		public bool IsRotateEnabled()
		{
			return _item.CanRotateEditableItem();
		}

		public bool IsSellEnabled()
		{
			return _item.CanSellEditableItem();
		}

		public bool IsConfirmEnabled()
		{
			return _item.IsItemPlacementValid();
		}

		public void SetToFollow(Transform targetTransform)
		{
			var followUIObj = _itemEditView.gameObject.AddComponent<FollowTransformUIObject>();
			followUIObj.TargetTransform = targetTransform;
		}

		public void RotateTapped()
		{
			_item.RotateEditableItem();
		}

		public void HandleRotateComplete()
		{
			_itemEditView.VerifyEnabled();
		}

		public void StoreTapped()
		{
			// Editing is reported finished and the game mode turned off before storing. The stored
			// message appears only when storing returns true.
			OnItemEditFinished();
			GameModeManager.Instance.DisableCurrentGameMode();
			
			if(_item.StoreEditableItem())
			{
				ShowItemStoredMessage();
			}
		}

		public void SellTapped()
		{
			// Selling may have become unavailable since the buttons were last refreshed, so the
			// buttons are refreshed instead of opening the dialog.
			if(!_item.CanSellEditableItem()) { _itemEditView.VerifyEnabled(); return; }
			ConfirmSellViewController confirmSellController = new ConfirmSellViewController(OnConfirmSell);
			confirmSellController.SetSellItem(_item.ItemId);
			ConfirmSellViewController.Present(confirmSellController, ViewPresentation.Immediate);
		}

		/// <summary>
		/// Runs only when the sell dialog is confirmed; closing the dialog leaves the item in edit
		/// mode.
		/// </summary>
		void OnConfirmSell()
		{
			OnItemEditFinished();
			GameModeManager.Instance.DisableCurrentGameMode();
			_item.SellEditableItem();
		}

		public void ConfirmMove()
		{
			OnItemEditFinished();
			_positionConfirmedCallback();
			GameModeManager.Instance.DisableCurrentGameMode();
		}

		public void CancelTapped()
		{
			OnItemEditFinished();
			_positionCancelledCallback();
			GameModeManager.Instance.DisableCurrentGameMode();
		}

		void ShowItemStoredMessage()
		{
			UISpaceFloatingTextViewController.Present(new UISpaceFloatingTextViewController(
				kFloatingTextPrefab, 
				_itemEditView.transform.position, 
				AppSharedStrings.ItemStoredSuccessMessage,
				null,
				true));
			
		}

	}
}
