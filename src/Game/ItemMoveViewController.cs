/*
 * Drives the panel for buying and placing one editable item. Present queues ShowView, which reuses
 * or creates the panel, resets the bought flag, sets button states, makes the panel follow the
 * item and subscribes for dismiss events. A successful buy marks the item bought, commits its
 * position and turns off the current game mode. Cancel only turns off the game mode. IsBought
 * reports whether a purchase went through during this showing.
 */
using System;
using UnityEngine;

using Belsavel.UI;
using Belsavel.CellBoard;
using Belsavel.UI.Snapshotter;
using Belsavel.GameModes;
using Belsavel.Core;
using Belsavel.Items;
using Belsavel;

namespace Belsavel.Game
{
	public class ItemMoveViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		ReusableView _reusableView;
		/// <summary>
		/// Reset to false on each ShowView and set only in HandlePurchaseConfirmed.
		/// </summary>
		bool _isBought;

		const string kFloatingTextImagePrefab = "FloatingTextPurchased";

		ItemMoveView _itemMoveView;
		IEditableItem _item;

		public ItemMoveViewController(IEditableItem inItem)
		{
			_item = inItem;
		}
		
		public void Present(ViewPresentation type)
		{
			ViewPresentationManager.Instance.Push(ShowView, type);
		}

		void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("ItemMoveView", (reusableView) => {
				_reusableView = reusableView;
				_isBought = false;
				_itemMoveView = reusableView.GetComponent<ItemMoveView>();
				_itemMoveView.Configure(this);
				_itemMoveView.BuyEnabled(IsBuyEnabled());
				_itemMoveView.VerifyEnabled();
				SetToFollow(_item.ObjectTransform);
				_reusableView.SubscribeToViewEvents(this);
				_reusableView.Show();
			});
		}

		public void SetActive(bool active)
		{
			if(_itemMoveView != null)
			{
				_itemMoveView.SetActive(active);				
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
			ViewPresentationManager.Instance.Remove(ShowView);
			_reusableView.UnsubscribeToViewEvents(this);
			_reusableView = null;
			// The follow component is removed from the dismissed view, so a later SetToFollow on
			// the reused panel starts fresh.
			if(view != null)
			{
				view.gameObject.RemoveComponent<FollowTransformUIObject>();
			}
		}

		public bool IsWallItem()
		{
			AppItemMessage itemMessage = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(_item.ItemId);
			if( itemMessage == null ) { return false; }
			if(itemMessage.IsWall || itemMessage.IsWallDeco || itemMessage.IsDoor)
			{
				return true;
			}
			return false;
		}
		
		public bool IsRotateEnabled()
		{
			return _item.CanRotateEditableItem();
		}
		
		public bool IsBuyEnabled()
		{
			return _item.IsItemPlacementValid();
		}

		public void BuyEnabled(bool isEnabled)
		{
			_itemMoveView.BuyEnabled(isEnabled);
		}

		public bool IsBought()
		{
			return _isBought;
		}

		public void SetToFollow(Transform targetTransform)
		{
			var followUIObj = _itemMoveView.gameObject.AddComponent<FollowTransformUIObject>();
			followUIObj.TargetTransform = targetTransform;
		}

		public void BuyTapped()
		{
			// Used as the out-of-currency continuation: it retries adding the item and, on
			// success, shows the cost and confirms.
			Action noMoneyCompleteCallback = delegate() 
			{
				if(_item.AddItem())
				{
					DisplayFeedback();
					HandlePurchaseConfirmed();
				}
			};
			
			// An item already in board storage is placed without the cost popup, while other items
			// show the cost on success.
			if(BoardStorageManager.Instance.HasItem(_item.ItemId) && _item.AddItem())
			{
				HandlePurchaseConfirmed();
				return;
			}

			if(_item.AddItem()) 
			{
				DisplayFeedback();
				HandlePurchaseConfirmed();
			}
			else
			{
				// When adding fails, the item's board entry handles the out-of-currency case. Ids
				// missing from that list end the tap with nothing done.
				CellBoardItemList list = GameContextModel<ItemDictionaryMessage, CellBoardItemList>.Instance;
				if(!list.ContainsKey(_item.ItemId)) { return; }
				ICellBoardItemMessage cbItem = list[_item.ItemId];
				cbItem.OutOfCurrency(noMoneyCompleteCallback);
			}
		}	

		void DisplayFeedback()
		{
			AppItemMessage itemMsg = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(_item.ItemId);
			// No cost popup is shown for an id missing from the item list, but the purchase is
			// still confirmed.
			if(itemMsg != null)
			{
				ShowItemPurchasedMessage (
					_itemMoveView.transform.position, 
					itemMsg.GetCurrencyCostValueLabel(), 
					itemMsg.GetCurrencyCostIcon() );	
			}
		}

		public void RotateTapped() 
		{
			_item.RotateEditableItem();
		}

		public void HandleRotateComplete()
		{
			_itemMoveView.VerifyEnabled();
		}
		
		public void CancelTapped() 
		{
			GameModeManager.Instance.DisableCurrentGameMode();
		}
		
		void HandlePurchaseConfirmed() 
		{
			// The flag is set before committing and turning off the game mode, so IsBought already
			// reads true during those calls.
			_isBought = true;
			_item.CommitPosition();
			GameModeManager.Instance.DisableCurrentGameMode();
		}

		void ShowItemPurchasedMessage(Vector3 pos, string cost, string currencyImage)
		{
			UISpaceFloatingTextViewController.Present(new UISpaceFloatingTextViewController(
														kFloatingTextImagePrefab, 
														pos,
														cost,
														currencyImage,
														true));	
		}
	}
}
