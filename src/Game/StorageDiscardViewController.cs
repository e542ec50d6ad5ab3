/*
 * Controls the discard confirmation dialog. It is queued through ViewPresentationManager and, on
 * confirm, asks the collection controller to discard the given amount. The dialog closes only if
 * the discard succeeds. Dismissal removes the queued show callback and unsubscribes from the
 * dialog's events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Belsavel.JalneLio;
using Belsavel.Core;
using Belsavel.Safety;
using Belsavel.UI;
using Belsavel.InputHandling;
using Belsavel.CellBoard;
using Belsavel.Actions;
using Belsavel.UI.Animation;

namespace Belsavel.Game {
	public class StorageDiscardViewController : IViewEventSubscriber, IViewDismissSubscriber {
		StorageCollectionViewController _collectionController;
		StorageDiscardView _view;
		string _itemName;
		string _thumbnail;
		int _amount = 0;
		int _itemId;

		
		/// <summary>
		/// The name and thumbnail are read once here, so the dialog keeps showing them even if the
		/// storage changes while it is open.
		/// </summary>
		public StorageDiscardViewController(StorageCollectionViewController inController, int itemId, int amount) {
			_collectionController = inController;
			_itemName = inController.GetItemName(itemId);
			_thumbnail = inController.GetItemThumbnail(itemId);
			_itemId = itemId;
			_amount = amount;
		}

		public string ItemName {
			get {
				return _itemName;
			}
		}

		public string Thumbnail {
			get {
				return _thumbnail;
			}
		}

		public int Amount {
			get {
				return _amount;
			}
		}

		public static void Present(StorageDiscardViewController controller, ViewPresentation type) {
			// ShowView is passed as a method-group delegate. OnViewDismiss removes it with
			// Remove(ShowView), which matches by delegate equality on the same target and method.
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}

		public void ShowView() {
			Belsavel.UI.ViewManagerRegistry.MainViewManager.Create<Dialog>("StorageConfirmDiscardDialog", delegate(Dialog dialog) {
				_view = dialog.GetComponent<StorageDiscardView>();
				_view.Configure(this);

				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}

		public void OnViewDismiss(GameObject view) {
			Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}

		public void OnDiscardTapped() {
			// A failed discard leaves the dialog open.
			if (_collectionController.DiscardItem(_itemId, _amount)) {
				OnClosedTapped();
			}
		}

		public void OnClosedTapped() {
			// _view is set only in the ShowView creation callback, so this needs the dialog to
			// have been created.
			_view.GetComponent<Dialog>().Hide();
		}
	}
}
