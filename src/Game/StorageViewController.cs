/*
 * Controls the storage dialog for one StorageCellBehaviour and forwards most queries to it. It is
 * queued through ViewPresentationManager, and when shown it creates the dialog, pushes the
 * currency HUD and optionally highlights the upgrade button. It also serves as the pool delegate
 * for the parts-needed entries and owns the item grid controller. After each successful buy-all,
 * upgrade or discard, Refresh reconfigures the dialog, the parts list and the grid.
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
	public class StorageViewController : IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber {
		/// <summary>
		/// Sent as the tracking ViewDetail when buy-all fails for lack of currency.
		/// </summary>
		const string kTrackingViewDetail = "Upgrade";
		StorageView _storageView;
		StorageCellBehaviour _behaviour;
		RectTransform _partsContainer;
		/// <summary>
		/// Pool of parts-needed entries, one per entry of PartsForUpgrade. This class supplies
		/// their count, creation and configuration by index.
		/// </summary>
		ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;
		StorageCollectionViewController _storageCollectionViewController;

		/// <summary>
		/// Set only by the two-argument constructor.
		/// </summary>
		bool _shouldHighlight;
		GameActionHighlightTransform _highlightAction;

		/// <summary>
		/// Initialized with an empty delegate so OnCloseTapped can raise it with no subscribers.
		/// </summary>
		public static event System.Action OnStorageClosed = delegate {};

		public StorageViewController(StorageCellBehaviour behaviour) {
			_behaviour = behaviour;
			_partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
		}

		public StorageViewController(StorageCellBehaviour behaviour, bool shouldShowHighlightArrow) {
			_behaviour = behaviour;
			_partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
			_shouldHighlight = shouldShowHighlightArrow;
		}

		public bool IsDiscardingEnabled {
			get {
				return _behaviour.IsDiscardingEnabled;
			}
		}

		public int CurrentStorageCount {
			get {
				return _behaviour.CurrentStorageCount;
			}
		}

		public int StorageCapacity {
			get {
				return _behaviour.GetCapacity();
			}
		}

		public int CurrentTotalItemCount {
			get {
				return _behaviour.CurrentTotalItemCount;
			}
		}

		public bool NeedsParts {
			get {
				return _behaviour.NeedsParts;
			}
		}

		public bool NeedsOnlyCurrency {
			get {
				return _behaviour.PartsForUpgrade.NeedsOnlyCurrency;
			}
		}

		public int BuyAllCost {
			get {
				return _behaviour.BuyAllCost;
			}
		}

		public bool HasUpgrade {
			get {
				return _behaviour.HasUpgrade;
			}
		}

		public int UpgradeCapacity {
			get {
				return _behaviour.UpgradeCapacity;
			}
		}

		/// <summary>
		/// Capacity gained by the next upgrade. For example, an UpgradeCapacity of 75 and a
		/// capacity of 50 give 25.
		/// </summary>
		public int UpgradeIncreaseCapacity {
			get {
				return UpgradeCapacity - StorageCapacity;
			}
		}

		public int GetNumberInStorage(int itemId) {
			return _behaviour.GetNumberInStorage(itemId);
		}

		public int GetItemIdFromIndex(int index) {
			return _behaviour.GetItemIdFromIndex(index);
		}
		
		public string GetItemThumbnail(int itemId) {
			return _behaviour.GetItemThumbnail(itemId);
		}

		public string GetItemName(int itemId) {
			return _behaviour.GetItemName(itemId);
		}

		public string GetMoreItemThumbnail(int itemId) {
			return _behaviour.GetMoreItemThumbnail(itemId);
		}

		public string GetMoreItemName(int itemId) {
			return _behaviour.GetMoreItemName(itemId);
		}

		/// <summary>
		/// Successful discards refresh the whole dialog, not just the grid, so the title count
		/// updates too.
		/// </summary>
		public bool DiscardItem(int itemId, int amount) {
			if (_behaviour.DiscardItem(itemId, amount)) {
				Refresh();
				return true;
			}
			return false;
		}

		public static void Present(StorageViewController controller, ViewPresentation type) {
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}

		public void ShowView() {
			Belsavel.UI.ViewManagerRegistry.MainViewManager.Create<Dialog>("StorageDialog", delegate(Dialog dialog) {
				// The currency HUD pushed here is removed in OnViewHideBegin.
				Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);
				
				_storageView = dialog.GetComponent<StorageView>();
				_storageView.Configure(this);

				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

				// The highlight target comes from the buttons Configure has just activated, so
				// Configure must run first.
				if (_shouldHighlight) {
					_highlightAction = new GameActionHighlightTransform(_storageView.GetUpgradeButtonTransform());
					_highlightAction.Execute();
				}

				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}

		void Refresh() {
			// Refresh does nothing until the dialog has been created.
			if (_storageView == null) {
				return;
			}
			_partsNeededViewControllerPool.Refresh();
			_storageView.Configure(this);
			if (_storageCollectionViewController != null) {
				_storageCollectionViewController.Refresh();
			}
		}

		public void OnViewHideBegin(GameObject view) {
			if (Singleton<HUDStack>.Instance != null) {
				Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);
			}			
			// _storageCollectionViewController is set only when the view begins showing, so this
			// relies on show having begun before hide.
			_storageCollectionViewController.OnDeselect();
		}

		/// <summary>
		/// Clears the pooled part entries, drops the queued show callback, undoes any highlight and
		/// unsubscribes.
		/// </summary>
		public void OnViewDismiss(GameObject view) {
			_partsNeededViewControllerPool.Clear();
			Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
			if (_highlightAction != null) {
				_highlightAction.Undo();
				_highlightAction = null;
			}
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}

		/// <summary>
		/// Index ranges over 0 to PoolCount-1, the entries of PartsForUpgrade.
		/// </summary>
		public PartsNeededItemViewController MakePoolableViewController(int index) {
			return new PartsNeededItemViewController(_partsContainer.gameObject, _behaviour.PartsForUpgrade[index], "PartsNeededItemCell");
		}

		public void ConfigurePoolableViewController(PartsNeededItemViewController viewController, int index) {
			viewController.Part = _behaviour.PartsForUpgrade[index];
		}

		public int PoolCount {
			get {			
				return _behaviour.PartsForUpgrade.Count;
			}
		}

		public void PresentStorageCollectionView(StorageCollectionView collectionView) {
			_storageCollectionViewController = new StorageCollectionViewController(collectionView, this);
			StorageCollectionViewController.Present(_storageCollectionViewController);
		}

		public void InitializeItemViews(RectTransform partsContainer) {
			// The container is stored before the pool refreshes, because
			// MakePoolableViewController creates entries under it.
			_partsContainer = partsContainer;
			_partsNeededViewControllerPool.Refresh();

		}

		public void OnBuyAllTapped() {
			// On success the purchase is shown by a refresh. Otherwise the missing currency amount
			// goes to the not-enough-gems dialog, with tracking data filled in only when the
			// logger returns some.
			if (_behaviour.BuyAllParts()) {
				Refresh();
			}
			else { 
				int neededCost = _behaviour.BuyAllPartsCurrencyMissing;
				S8LogIAPTrackData tracking = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
				if (tracking != null) {
					tracking.ViewDetail = kTrackingViewDetail;
					tracking.TargetItemId = _behaviour.Cell.ItemId;
				}
				NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(neededCost, tracking), ViewPresentation.Immediate);
			}
		}

		public void OnUpgradeStorageTapped() {
			// The dialog refreshes only when the upgrade succeeds.
			if (_behaviour.UpgradeStorage()) {
				Refresh();
			}
		}

		public void OnShowPartInfo() {
			PartsInfoViewController.Present(new PartsInfoViewController(), ViewPresentation.Immediate);
		}

		/// <summary>
		/// The dialog is hidden first and then every OnStorageClosed subscriber is notified.
		/// </summary>
		public void OnCloseTapped() {
			_storageView.GetComponent<Dialog>().Hide();
			OnStorageClosed();
		}
	}
}
