/*
 * Shows a popup for one storage item with its alternate name and thumbnail, plus an info
 * description for seasonal items only. When the popup is dismissed, this controller unsubscribes
 * and then runs the callback given by the collection controller, which may open a pending tooltip.
 * DismissToolTip hides the popup once it exists.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.JalneLio;
using Belsavel.Core;
using Belsavel.Safety;
using Belsavel.UI;
using Belsavel.InputHandling;
using Belsavel.CellBoard;
using Belsavel.Actions;
using Belsavel.UI.Animation;

namespace Belsavel.Game {
	public class StorageToolTipViewController : IViewEventSubscriber, IViewDismissSubscriber {
		ItemToolTipView _view;
		int _itemId;
		StorageCollectionViewController _collectionController;
		System.Action _onDismissAction;

		public StorageToolTipViewController(int itemId, RectTransform followTarget, StorageCollectionViewController inController, System.Action onDismissAction) {
			_itemId = itemId;
			_collectionController = inController;
			_onDismissAction = onDismissAction;
		}

		string ItemThumbnail {
			get {
				return _collectionController.GetMoreItemThumbnail(_itemId);
			}
		}

		string ItemName {
			get {
				return _collectionController.GetMoreItemName(_itemId);
			}
		}

		/// <summary>
		/// Seasonal items get the shared storage description and all others an empty string.
		/// ShowWithInfo uses the same check, so the flag and the text always agree.
		/// </summary>
		string ItemInfoDescription {
			get {
				if (_collectionController.IsSeasonalItem(_itemId)) {
					return AppSharedStrings.StorageItemInfoDescription;
				}
				return string.Empty;
			}
		}

		bool ShowWithInfo {
			get {
				return _collectionController.IsSeasonalItem(_itemId);
			}
		}

		public static void Present(StorageToolTipViewController controller) {
			controller.ShowView();
		}

		void ShowView() {
			Belsavel.UI.ViewManagerRegistry.MainViewManager.Create<Popup>("StorageItemInfoView", delegate(Popup popup) {
				_view = popup.GetComponent<ItemToolTipView>();
				_view.Configure(
					new ItemToolTipViewConfig() {
						itemName = ItemName,
						itemThumbnail = ItemThumbnail,
						showWithInfo = ShowWithInfo,
						itemInfoDescription = ItemInfoDescription
					}
				);
				popup.SubscribeToViewEvents(this);
				popup.Show();
			});
		}

		public void OnViewDismiss(GameObject view) {
			// Unsubscribing comes before the callback, because the callback may create and present
			// a new tooltip.
			view.GetComponent<Popup>().UnsubscribeToViewEvents(this);
			_onDismissAction();
		}

		public void DismissToolTip() {
			// _view is null until the popup creation callback has run, so a dismiss request before
			// that does nothing.
			if (_view != null) {
				_view.GetComponent<Popup>().Hide();
			}
		}
	}
}
