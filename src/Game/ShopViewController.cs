/*
 * Controls the shop slider. Present queues ShowView with the presentation manager. ShowView reuses
 * or creates the view, subscribes to board, camera and edit-mode events, configures the ShopView
 * and shows it. When showing begins, it enables board design mode, and the ShopView asks for the
 * category and item sub-controllers. Category taps switch the item list; item taps start ground,
 * wall, wall-deco or cell edit modes. The flags _inGameEditMode, _reentering, _hiding and
 * _exitingEditModeFromCategoryTap decide how edit-mode events move the view between edit and idle
 * and whether the item list is refreshed. Hiding returns to the local board mode and marks items
 * seen; dismissing removes every listener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.Events;
using Belsavel.Actions;
using Belsavel.Game;
using Belsavel.UI;
using Belsavel.Game.Utility;
using Belsavel.GameModes;
using Belsavel.CameraTools;
using Belsavel.Market;
using Belsavel.Items;
using Belsavel.S8Linq;

namespace Belsavel.Game
{
	public class ShopViewController : IGameModeListener, IGameModeListener<EditableItemEditMode>, IViewEventSubscriber, IViewShowBeginSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
	{
		public delegate void NewItemsInCategoryCallback(int categoryId, int newItemsSeen);
		/// <summary>
		/// Starts with an empty delegate so it can be invoked without a null check even when nobody
		/// subscribes.
		/// </summary>
		public static event ShopViewController.NewItemsInCategoryCallback NewItemsInStoreMarkedSeen = delegate {};

		/// <summary>
		/// Category index skipped by MarkSeenItems.
		/// </summary>
		const int kFeaturedCategoryIndex = 0;

		/// <summary>
		/// Item count from the last read of SortedShopItemList. RefreshItemElement compares it with
		/// a fresh read to detect items added or removed.
		/// </summary>
		int _sortedShopItemListCachedCount;
		
		ReusableView _reusableView;
		ShopItemCollectionViewController _shopItemCollectionViewController;
		ShopCategoryCollectionViewController _shopCategoryCollectionViewController;
		ShopView _shopView;
		/// <summary>
		/// Snapshot of the model's category slots taken when the controller is constructed.
		/// </summary>
		List<AppCategorySlotMessage> _categoryList = new List<AppCategorySlotMessage>(GameContextModel<CategorySlotDictionaryMessage, AppCategorySlotList>.Instance.AppCategorySlots);
		
		int _selectedCategoryIndex;
		int _initialItemIndex;
		bool _reentering = false;
		bool _hiding = false;
		bool _inGameEditMode = false;
		bool _exitingEditModeFromCategoryTap = false;

		List<AppItemMessage> ShopItemList
		{
			get
			{
				if (_selectedCategoryIndex >= 0)
				{
					return GameContextModel<CategorySlotDictionaryMessage, AppCategorySlotList>.Instance.GetShopItemsForCategorySlot(_selectedCategoryIndex);
				}
				return new List<AppItemMessage>();
			}
		}

		/// <summary>
		/// Every read also updates _sortedShopItemListCachedCount, so reading this property has a
		/// side effect. A negative category index yields an empty list and a cached count of 0.
		/// </summary>
		List<AppItemMessage> SortedShopItemList
		{
			get
			{
				if (_selectedCategoryIndex >= 0)
				{
					var itemList = GameContextModel<CategorySlotDictionaryMessage, AppCategorySlotList>.Instance.GetSortedShopItemsForCategorySlot(_selectedCategoryIndex);
					_sortedShopItemListCachedCount = itemList.Count;
					return itemList;
				}
				_sortedShopItemListCachedCount = 0;
				return new List<AppItemMessage>();
			}
		}

		public bool IsSubscribed { get; set; }

		public int SelectedCategoryIndex { get { return _selectedCategoryIndex; } }
		public int InitialItemIndex { get { return _initialItemIndex; } }

		public bool ShowHighlightArrow { get; set; }

		/// <summary>
		/// Only the ShowView callback is queued; the view is built when the presentation manager
		/// invokes it.
		/// </summary>
		public static void Present(ShopViewController controller, ViewPresentation type)
		{
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}

		public ShopViewController(int selectedCategoryIndex = 0, int initialItemIndex = 0, bool showHighlightArrow = false)
		{
			_selectedCategoryIndex = selectedCategoryIndex;
			_initialItemIndex = initialItemIndex;

			ShowHighlightArrow = showHighlightArrow;
		}
		
		void ShowView() {
			// Runs once the view is available. Listeners are added on every show and removed in
			// OnViewDismiss.
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("ShopSlider", delegate(ReusableView reusableView) {
				AddListeners();
				_reusableView = reusableView;
				_shopView = _reusableView.GetComponent<ShopView>();
				_shopView.Configure(this);
				_reentering = false;

				// GetOrAdd keeps repeated shows from stacking duplicate back-button components;
				// OnViewDismiss removes it.
				_reusableView.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

				// Subscribing before Show lets the show-begin event reach this controller.
				_reusableView.SubscribeToViewEvents(this);
				_reusableView.Show();
			});
		}
		
		/// <summary>
		/// The ground and wall will-leave handlers are not added here. BeginViewEditGround and
		/// BeginViewEditWall add them when those modes are entered.
		/// </summary>
		void AddListeners()
		{
			EditableItemEditMode.AddListener(this);
				
			GroundEditMode.OnGroundEditModeEntered += BeginViewEditGround;
			WallEditMode.OnWallEditModeEntered += BeginViewEditWall;
				
			BoardManager.OnCellAddedToBoard += RefreshItemElement;
			BoardManager.OnCellRemovedFromBoard += RefreshItemElement;
			BoardWallFeature.OnWallDecoAddedToBoard += RefreshItemElement;
			BoardWallFeature.OnWallDecoRemovedFromBoard += RefreshItemElement;
			
			CameraController.OnCameraMoveStarted += BeginCameraMove;
			CameraController.OnCameraMoveEnded += EndCameraMove;

			Messenger.AddListener(Messenger.MessageType.CellReenterEditMode, HandleReenterEdit);
			ItemEditViewController.OnItemEditFinished += HandleOnItemEditFinished;
			TimedOrderSetTutorialViewController.OnShowTimedOrderSetUI += HandleOnShowTimedOrderSetUI;
		}
		
		void RemoveListeners()
		{
			EditableItemEditMode.RemoveListener(this);

			GroundEditMode.OnGroundEditModeEntered -= BeginViewEditGround;
			// Also drops the will-leave handlers in case the view is dismissed while ground or
			// wall edit mode is still active. Removing a handler that is not attached leaves an
			// event unchanged.
			GroundEditMode.OnGroundEditModeWillLeave -= GroundEditModeWillLeave;

			WallEditMode.OnWallEditModeEntered -= BeginViewEditWall;
			WallEditMode.OnWallEditModeWillLeave -= WallEditModeWillLeave;
			
			BoardManager.OnCellAddedToBoard -= RefreshItemElement;
			BoardManager.OnCellRemovedFromBoard -= RefreshItemElement;
			
			BoardWallFeature.OnWallDecoAddedToBoard -= RefreshItemElement;
			BoardWallFeature.OnWallDecoRemovedFromBoard -= RefreshItemElement;
			
			CameraController.OnCameraMoveStarted -= BeginCameraMove;
			CameraController.OnCameraMoveEnded -= EndCameraMove;
			
			Messenger.RemoveListener(Messenger.MessageType.CellReenterEditMode, HandleReenterEdit);
			ItemEditViewController.OnItemEditFinished -= HandleOnItemEditFinished;
			TimedOrderSetTutorialViewController.OnShowTimedOrderSetUI -= HandleOnShowTimedOrderSetUI;
		}

		void HandleOnShowTimedOrderSetUI()
		{
			CloseSlider();
		}

		void RefreshItemElement(IEditableItem editableItem)
		{
			// when we refresh the element when the placement take place we want to determine if the item is displayed in our collection or the elements are now out of sync
			// so we are checking the current count of the category items (sortedShopItemListCachedCount) with the updated array of items
			// if there is a difference of elements we refresh everything with a reload
			
			// the place we are calling refresh are in the placing of an item, so we will hit this logic of refreshing 2 times
			// one we set the item item preview in the world, calling off onBoardAdded/WithId or any of the displayer above
			// 2 when the place action/onConfirm is called on the item editing view controller
			
			// usually we fall into this condition after we place the 1st item of our category or the last one.
			var originalItemListCount = _sortedShopItemListCachedCount;
			// Reading the property refreshes the cached count. For example, if the count was 5 and
			// a placement makes the category's list 6, the whole list is reloaded; if it is still
			// 5, only the element with that item id is refreshed.
			var newItemListArray = SortedShopItemList;
			
			if (newItemListArray.Count != originalItemListCount)
			{
				_shopItemCollectionViewController.RefreshShopItemList(newItemListArray);
			}
			else
			{
				_shopItemCollectionViewController.RefreshElementWithItemId(editableItem.ItemId);
			}
		}

		public void CloseSlider()
		{
			// The reference is null before ShowView runs and after dismissal, so closing then does
			// nothing.
			if (_reusableView != null)
			{
				_reusableView.Hide();
			}
		}
		
		public void PresentCategoryCollectionViewController(ShopCategoryCollectionView categoryCollectionView)
		{
			// New sub-controllers are created on every show.
			_shopCategoryCollectionViewController = new ShopCategoryCollectionViewController(categoryCollectionView, _categoryList, this);
			_shopCategoryCollectionViewController.ReloadData();
		}

		public void PresentItemCollectionViewController(ShopItemCollectionView itemCollectionView)
		{
			_shopItemCollectionViewController = new ShopItemCollectionViewController(itemCollectionView, this);
			// Passing SortedShopItemList also seeds the cached count used by RefreshItemElement.
			_shopItemCollectionViewController.RefreshShopItemList(SortedShopItemList);
		}

		/// <summary>
		/// Marks every store-visible item of the category as seen. It counts only items whose new
		/// flag this call actually cleared, and raises the event only when that count is above
		/// zero. Example: three visible items, two of them new, gives
		/// NewItemsInStoreMarkedSeen(categoryIndex, 2).
		/// </summary>
		void MarkSeenItems(int categoryIndex) {
			if(categoryIndex == kFeaturedCategoryIndex) {
				return;
			}

			// don't count featured
			var itemsMarkedSeen = 0;

			foreach(var item in ShopItemList) {
				if(item.IsVisibleInStore()) {
					var wasNew = item.IsNewInStore();
					SeenFlagManager.MarkSeen(item.BaseItem.itemId.ToString(), SeenFlagType.Item);

					// only count items that were originally unseen
					if(wasNew && !item.IsNewInStore()) {
						itemsMarkedSeen += 1;
					}
				}
			}

			if(itemsMarkedSeen > 0) {
				NewItemsInStoreMarkedSeen(categoryIndex, itemsMarkedSeen);
			}
		}
		
		public void WillEnterGameMode() {}
		/// <summary>
		/// Entering the item edit mode switches the view to its edit state and ends a pending
		/// re-entry.
		/// </summary>
		public void DidEnterGameMode() {
			_shopView.DoViewEdit();
			_inGameEditMode = true;
			_reentering = false;
		}
		public void WillReenterGameMode() {}
		public void DidReenterGameMode() {}
		public void WillLeaveGameMode() {
			// After a re-enter-edit message or a finished item edit, a leave is ignored: the view
			// keeps its state and the flags stay as they are until DidEnterGameMode clears
			// _reentering.
			if(_reentering) {
				return;
			}

			_shopView.DoViewIdle();
			_inGameEditMode = false;
			_exitingEditModeFromCategoryTap = false;
		}
		public void DidLeaveGameMode() {}

		/// <summary>
		/// The previous category is marked seen before the switch, and the item list starts again
		/// at index 0. Tapping the already selected category does not reload the list. While an
		/// edit mode is active, the flag set here makes the will-leave handlers skip their own
		/// refresh when the mode is disabled.
		/// </summary>
		public void OnCategoryTapped(int categoryIndex)
		{
			ShowHighlightArrow = false;

			if (_selectedCategoryIndex != categoryIndex)
			{
				MarkSeenItems(_selectedCategoryIndex);

				_initialItemIndex = 0;
				_selectedCategoryIndex = categoryIndex;

				_shopItemCollectionViewController.RefreshShopItemList(SortedShopItemList);
			}

			if (_inGameEditMode)
			{
				_exitingEditModeFromCategoryTap = true;
				Singleton<GameModeManager>.Instance.DisableCurrentGameMode();
			}
			else
			{
				_shopView.DoViewIdle();
			}
		}

		public void OnItemTapped(int itemId)
		{
			var appItem = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(itemId);
			
			// Remembers the tapped item's position in its category, exposed through
			// InitialItemIndex.
			_initialItemIndex = GameContextModel<CategorySlotDictionaryMessage, AppCategorySlotList>.Instance.GetItemIndex(_selectedCategoryIndex, itemId);
			
			// Each branch starts its edit mode only if that mode is not already active, so taps
			// during an edit do not start a second one.
			if (appItem.IsGround)
			{
				if (!GameMode.IsActive(typeof(GroundEditMode)))
				{
					BoardCellFactory.Instance.EnterGroundEditModeWithId(itemId);
				}
			}
			else if (appItem.IsWall)
			{
				if (!GameMode.IsActive(typeof(WallEditMode)))
				{
					EventManager.BroadcastEvent(new EnterWallEditModeEvent(itemId));
				}
			}
			else if (appItem.IsWallDeco)
			{
				if (!GameMode.IsActive(typeof(EditableItemEditMode)))
				{
					// Once the wall deco is created, the item edit mode is enabled with the
					// block's listeners and the camera is centered on it.
					EventManager.BroadcastEvent(new InstantiateWallDecoItemEvent(itemId, delegate(WallDecoBlock decoBlock) {
						var listeners = decoBlock.GetComponents<IGameModeListener<EditableItemEditMode>>();
						Singleton<GameModeManager>.Instance.EnableGameMode<EditableItemEditMode>(listeners);
						
						var centerCameraOnTransform = new GameActionCenterCameraOnTransform(decoBlock.transform);
						centerCameraOnTransform.Execute();
					}));
				}
			}
			else
			{
				if (!GameMode.IsActive(typeof(EditableItemEditMode)) && BoardCellFactory.Instance !=null)
				{
					// The cell is created off the board facing south. Edit mode is enabled with
					// its listeners and the camera is centered on it in the callback.
					BoardCellFactory.Instance.CreateOffBoardCell(itemId, (int)(CellOrientation.South), delegate(Cell cell) {
						var listeners = cell.GetComponents<IGameModeListener<EditableItemEditMode>>();
						Singleton<GameModeManager>.Instance.EnableGameMode<EditableItemEditMode>(listeners);
						
						var centerCameraOnTransform = new GameActionCenterCameraOnTransform(cell.transform);
						centerCameraOnTransform.Execute();
					});
				}
			}
		}
		
		/// <summary>
		/// Marks an edit re-entry so the next WillLeaveGameMode keeps the view in its edit state.
		/// </summary>
		void HandleReenterEdit()
		{
			_inGameEditMode = true;
			_reentering = true;
		}

		void HandleOnItemEditFinished()
		{
			_inGameEditMode = false;
			_reentering = true;
		}
		
		/// <summary>
		/// The will-leave handler is attached only while ground edit mode is active and removes
		/// itself when it runs.
		/// </summary>
		void BeginViewEditGround()
		{
			GroundEditMode.OnGroundEditModeWillLeave += GroundEditModeWillLeave;
			_shopView.DoViewEdit();
			_inGameEditMode = true;
		}
		
		void GroundEditModeWillLeave()
		{
			GroundEditMode.OnGroundEditModeWillLeave -= GroundEditModeWillLeave;
			this._shopView.DoViewIdle();

			// we're waiting until edit mode is gone so that the NetworkActionUserMayUpgradeBuilding isn't changed before doing updatedshoplist 
			if (!_exitingEditModeFromCategoryTap && !_hiding)
			{
				// Skipped when the leave came from a category tap, which already reloaded the
				// list, or while the slider is hiding.
				ShowHighlightArrow = true;
				_shopItemCollectionViewController.RefreshShopItemList(SortedShopItemList);
			}
			_inGameEditMode = false;
			_exitingEditModeFromCategoryTap = false;
		}
		
		void BeginViewEditWall()
		{
			// Same pairing as the ground handlers: attached on entry and removed by
			// WallEditModeWillLeave.
			WallEditMode.OnWallEditModeWillLeave += WallEditModeWillLeave;
			_shopView.DoViewEdit();
			_inGameEditMode = true;
		}
		
		void WallEditModeWillLeave()
		{
			WallEditMode.OnWallEditModeWillLeave -= WallEditModeWillLeave;
			this._shopView.DoViewIdle();

			// Same rule as the ground case: no highlight or reload after a category-tap exit or
			// during hiding.
			if (!_exitingEditModeFromCategoryTap && !_hiding)
			{
				ShowHighlightArrow = true;
				_shopItemCollectionViewController.RefreshShopItemList(SortedShopItemList);
			}
			_inGameEditMode = false;
			_exitingEditModeFromCategoryTap = false;
		}
		
		void BeginCameraMove()
		{
			// A camera move outside an edit mode switches the view to its edit state;
			// EndCameraMove does nothing, so the view stays that way.
			if(!_inGameEditMode) {
				_shopView.DoViewEdit();
			}
		}
		
		void EndCameraMove()
		{
		}
		
		// IViewEventSubscriber
		public void OnViewShowBegin(GameObject view) {
			_hiding = false;

			// If an item edit is already running when the shop opens, it is kept and board design
			// mode is recorded as the mode to return to; otherwise board design mode is enabled
			// now.
			if (GameMode.IsActive<EditableItemEditMode>())
			{
				_shopView.DoViewEdit();
				_inGameEditMode = true;
				
				Singleton<GameModeManager>.Instance.SetPreviousGameMode<BoardDesignMode>();
			}
			else
			{
				Singleton<GameModeManager>.Instance.EnableGameMode<BoardDesignMode>();
			}
			
			// Pushed on show and removed in OnViewHideBegin.
			Singleton<HUDStack>.Instance.Push(HUDStack.State.ExtraCurrency);
		}

		public void OnViewHideBegin(GameObject view) {
			// Set before switching to the local board mode, so any will-leave handler fired by
			// that switch skips its refresh.
			_hiding = true;
			ShowHighlightArrow = false;

			Singleton<GameModeManager>.Instance.EnableGameMode<LocalBoardMode>();

			// The category still selected when the shop closes is marked seen here.
			MarkSeenItems(_selectedCategoryIndex);
			Singleton<HUDStack>.Instance.Remove(HUDStack.State.ExtraCurrency);
		}

		public void OnViewDismiss(GameObject view) {
			// Removing ShowView stops the presentation manager from showing this controller again.
			// Clearing _reusableView makes later CloseSlider calls do nothing.
			Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
			RemoveListeners();
			_shopItemCollectionViewController.Cleanup();

			view.RemoveComponent<AndroidBackDefaultHideBehavior>();
			
			_reusableView.UnsubscribeToViewEvents(this);
			_reusableView = null;
		}
	}
}
