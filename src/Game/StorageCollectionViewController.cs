/*
 * Drives the storage item grid. It takes the element count and the index-to-item-id mapping from
 * StorageViewController, configures each item cell, opens the discard confirmation, and keeps at
 * most one item tooltip open at a time. Selecting a different cell while a tooltip is open only
 * records that cell. The tooltip for it is then opened from the dismiss callback of the current
 * tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Belsavel.JalneLio;
using Belsavel.Core;
using Belsavel.Safety;
using Belsavel.UI;
using Belsavel.InputHandling;
using Belsavel.CellBoard;
using Belsavel.Actions;
using Belsavel.UI.Animation;
using Belsavel.Items;

namespace Belsavel.Game {
	public class StorageCollectionViewController : ICollectionElementDataProvider<int>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider {
		StorageCollectionView _view;
		StorageViewController _storageViewController;

		StorageToolTipViewController _tooltipController;

		/// <summary>
		/// Pending selection: set when a cell is selected while a tooltip is still open, and
		/// replayed by OnStorageToolTipDismissed.
		/// </summary>
		bool _deselectAndSelect;
		ICollectionViewElement _selectedElement;
		RectTransform _selectedElementTransform;

		bool _showDiscard;

		public StorageCollectionViewController(StorageCollectionView inView, StorageViewController inController) {
			_view = inView;
			_storageViewController = inController;
		}

		public string GetItemThumbnail(int itemId) {
			return _storageViewController.GetItemThumbnail(itemId);
		}

		public string GetItemName(int itemId) {
			return _storageViewController.GetItemName(itemId);
		}

		public int GetNumberInStorage(int itemId) {
			return _storageViewController.GetNumberInStorage(itemId);
		}

		public string GetMoreItemThumbnail(int itemId) {
			return _storageViewController.GetMoreItemThumbnail(itemId);
		}

		public string GetMoreItemName(int itemId) {
			return _storageViewController.GetMoreItemName(itemId);
		}

		/// <summary>
		/// On success the grid is reloaded with this controller so amounts and removed cells
		/// update. On failure nothing is reloaded and false goes back to the discard dialog, which
		/// then stays open.
		/// </summary>
		public bool DiscardItem(int itemId, int amount) {
			if (_storageViewController.DiscardItem(itemId, amount)) {
				if (_view != null) {
					_view.Configure(this);
				}
				return true;
			}
			return false;
		}

		public static void Present(StorageCollectionViewController controller) {
			controller.ShowView();
		}

		public void Refresh() {
			ShowView();
		}

		void ShowView() {
			// Read before Configure, because Configure triggers ReloadData, and ReloadData runs
			// OnSetupElement, which reads _showDiscard for every cell.
			_showDiscard = _storageViewController.IsDiscardingEnabled;
			_view.Configure(this);
		}

		public void OnDiscardItemTapped(int itemId, int amount) {
			StorageDiscardViewController.Present(new StorageDiscardViewController(this, itemId, amount), ViewPresentation.Immediate);
		}

		/// <summary>
		/// With no tooltip open, this creates one for the cell's item and clears the pending flag.
		/// Otherwise it only remembers the cell, and the tooltip for it opens after the current one
		/// closes.
		/// </summary>
		public void OnSelect(ICollectionViewElement element, RectTransform elementTransform) {
			if (_tooltipController == null) {
				_tooltipController = new StorageToolTipViewController(GetElementData(element.Index), elementTransform, this, OnStorageToolTipDismissed);
				StorageToolTipViewController.Present(_tooltipController);
				_deselectAndSelect = false;
			}
			else {
				_deselectAndSelect = true;
				_selectedElement = element;
				_selectedElementTransform = elementTransform;
			}
		}

		/// <summary>
		/// _tooltipController is cleared first so that the replayed OnSelect creates a new tooltip
		/// instead of recording the cell again. With nothing pending, the UI selection is cleared.
		/// </summary>
		void OnStorageToolTipDismissed() {
			_tooltipController = null;
			if (_deselectAndSelect) {
				OnSelect(_selectedElement, _selectedElementTransform);
			}
			else {
				EventSystem.current.SetSelectedGameObject(null);
			}
		}

		public void OnDeselect() {
			if (_tooltipController != null) {
				_tooltipController.DismissToolTip();
			}
		}

		bool IsLimitedTimeItem(int itemId) {
			AppItemMessage item = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(itemId);
			return item.IsLimitedTimeItem;
		}

		public bool IsSeasonalItem(int itemId) {
			return BoardStorageManager.Instance.GetStorageTypeForItem(itemId) == StorageCellBehaviour.StorageType.Seasonal;
		}

		public void OnSetupElement(ICollectionViewElement element) {
			int itemId = GetElementData(element.Index);
			StorageCollectionItemView itemView = element as StorageCollectionItemView;

			bool isLimitedTimeItem = IsLimitedTimeItem(itemId);
			bool isSeasonalItem = IsSeasonalItem(itemId);
			// The delete button needs both discarding enabled and a non-seasonal item. For
			// example, with discarding on and a seasonal item, no button is shown.
			itemView.Configure(
				new StorageCollectionItemViewConfig() {
					showDeleteButton = _showDiscard && BoardStorageManager.Instance.GetStorageTypeForItem(itemId) != StorageCellBehaviour.StorageType.Seasonal,
					itemId = itemId,
					thumbnail = GetItemThumbnail(itemId),
					amount = GetNumberInStorage(itemId),
					isLimitedTimeItem = isLimitedTimeItem,
					isSeasonalItem = isSeasonalItem,
					controller = this
				}
			);
		}

		public void OnCleanupElement(ICollectionViewElement element) {
		}

		/// <summary>
		/// The grid shows indexes 0 to count-1, and GetElementData maps each index to an item id.
		/// </summary>
		public int GetElementsCount() {
			return _storageViewController.CurrentTotalItemCount;
		}
		public string GetElementName(int index) {
			return "StorageItemCell";
		}
		public string GetStandinName(int index) {
			return "----------";
		}
		/// <summary>
		/// Every cell has the grid layout's fixed cellSize as both its size and its minimum size.
		/// Flexible width and height are 0, so cells never stretch.
		/// </summary>
		public Size GetElementSize(int index) {
			return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
		}
		public Size GetElementMinSize(int index) {
			return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
		}
		public int GetElementFlexibleWidth(int index) {
			return 0;
		}
		public int GetElementFlexibleHeight(int index) {
			return 0;
		}
		public int GetElementData(int index) {
			return _storageViewController.GetItemIdFromIndex(index);
		}
	}
}
