/*
 * Controller for the sell confirmation dialog. Present queues ShowView, which pauses behind a
 * canvas snapshot, hides the HUD, creates the dialog and binds the view to this controller.
 * SetSellItem looks the item up by id, and the getters fall back to empty text or 0 when no item
 * was found. Confirming runs the constructor's callback and then hides the dialog, while dismissal
 * pops the HUD state and removes the queued presentation.
 */
using System;
using UnityEngine;

using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Game
{
	public class ConfirmSellViewController : IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
	{
		ConfirmSellView _view;
		AppItemMessage _item;
		/// <summary>
		/// Defaults to a no-op, though the constructor replaces it with whatever callback is
		/// passed.
		/// </summary>
		System.Action _onConfirmSell = () => {};

		public ConfirmSellViewController(System.Action onConfirmSellCallback) : base()
		{
			_onConfirmSell = onConfirmSellCallback;
		}

		public static void Present(ConfirmSellViewController controller, ViewPresentation type) 
		{
			ViewPresentationManager.Instance.Push(controller.ShowView, type);
		}

		void ShowView() 
		{
			MainCanvasSnapshotter.PauseAndDisplay ();
			ViewManagerRegistry.MainViewManager.Create<Dialog>("ConfirmSellDialog", (dialog) => {
				HUDStack.Instance.Push(HUDStack.State.Hidden);
				_view = dialog.GetComponent<ConfirmSellView>();
				_view.Configure(this);
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}

		public void OnViewHideBegin(GameObject view) 
		{
		}

		public void OnViewDismiss(GameObject view) 
		{
			// Pairs with the Hidden HUD state pushed in ShowView.
			HUDStack.Instance.Remove(HUDStack.State.Hidden);
			ViewPresentationManager.Instance.Remove(ShowView);
			_view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}

		public void SetSellItem(int itemId)
		{
			_item = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(itemId);
		}

		public string GetImagePath()
		{
			if(_item == null) { return string.Empty; }
			return _item.CellBoardItem.thumbnail;
		}

		public string GetName()
		{
			if(_item == null) { return string.Empty; }
			return _item.BaseItem.name;
		}

		public int GetSellAmount()
		{
			if(_item == null) { return 0; }
			return _item.CellBoardItem.sellingPrice;
		}

		public bool CanSellItem()
		{
			if(_item == null) { return false; }

			return true;
		}

		public void ConfirmSell()
		{
			// With no item loaded nothing happens and the dialog stays open.
			if(!CanSellItem())
			{
				return;
			}

			_onConfirmSell();
			CloseDialog();
		}

		public void CloseDialog()
		{
			_view.GetComponent<Dialog>().Hide();
		}
		
	}
}
