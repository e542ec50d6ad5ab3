/*
 * Feeds the shop's item grid. It holds the current item list and builds each ShopItemView's config
 * from the item's store state, its storage count and its limited-time end. Taps go either to the
 * locked-item dialog or to ShopViewController. At most one highlight action is attached, to the
 * cell at the initial item index. That highlight is undone when the list changes, when that cell
 * is cleaned up, or in Cleanup. The list starts out null, and the grid is configured only after
 * RefreshShopItemList receives a different list.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Actions;
using Belsavel.CellBoard;
using UnityEngine;

namespace Belsavel.Game {
  public class ShopItemCollectionViewController : ICollectionElementDataProvider < AppItemMessage >,
                                                  ICollectionElementCallbackSubscriber,
                                                  ICollectionViewDataProvider {
    ShopItemCollectionView _collectionView;
    private List < AppItemMessage > _shopItemList;
    private ShopViewController _shopViewController;

    /// <summary>
    /// Holds the single active highlight, and null means none is showing. ShouldShowHighlightArrow
    /// requires null before it allows a new one.
    /// </summary>
    private GameActionHighlightTransform _highlightAction;

    public ShopItemCollectionViewController(ShopItemCollectionView inView, ShopViewController inController) {
      _collectionView = inView;
      _shopViewController = inController;
      _shopItemList = null;
    }
    /// <summary>
    /// Every item cell uses this size as both its preferred and its minimum size.
    /// </summary>
    public static Size cellSize = new Size(150f, 180f);

    public void RefreshShopItemList(List<AppItemMessage> itemList) {
      // Compares references, so passing the same list object again does nothing even if its
      // contents changed. The old highlight is undone before the reload so it does not stay on a
      // cell whose item may differ in the new list.
      if (_shopItemList != itemList) {
        _shopItemList = itemList;
        if (_highlightAction != null) {
          _highlightAction.Undo();
          _highlightAction = null;
        }
        InitializeData();
      }
    }

    private void InitializeData() {
      _collectionView.Configure(this);
    }

    public void RefreshElementWithItemId(int itemId) {
      // Reloads only the cell holding that item id, and ignores ids that are not in the list.
      // GetIndexForItemId reads _shopItemList directly, so a list must already be set.
      int index = GetIndexForItemId(itemId);

      if (index != -1) {
        _collectionView.ReloadIndex(index);
      }
    }

    public void Cleanup() {
      if (_highlightAction != null) {
        _highlightAction.Undo();
        _highlightAction = null;
      }
    }

    #region CollectionView

    public int GetElementsCount() {
      return (_shopItemList == null) ? 0 : _shopItemList.Count;
    }

    public string GetElementName(int index) {
      return "ShopItemCell";
    }

    public string GetStandinName(int index) {
      return "-------";
    }

    public Size GetElementSize(int index) {
      return cellSize;
    }

    public Size GetElementMinSize(int index) {
      return cellSize;
    }

    public int GetElementFlexibleWidth(int index) {
      return 0;
    }

    public int GetElementFlexibleHeight(int index) {
      return 0;
    }

    public void OnSetupElement(ICollectionViewElement element) {
      var view = element as ShopItemView;
      AppItemMessage itemMessage = GetElementData(element.Index);
      // A positive storage count makes the view show the storage state ahead of any timer.
      int storageAmount = BoardStorageManager.Instance.GetNumberInStorage(itemMessage.ItemId);

      // An item can be bought only when it is visible in the store and not at its placement limit.
      // Otherwise the cost is "0", there is no icon, and isUnlocked false puts the view into its
      // locked state.
      bool isVisibleForPurchase = itemMessage.IsVisibleInStore() && !itemMessage.PlacedMaxNumberForLevel();
      string currencyCost = isVisibleForPurchase ? itemMessage.GetCurrencyCostValueLabel() : "0";
      string currencyIcon = isVisibleForPurchase ? itemMessage.GetCurrencyCostIcon() : string.Empty;
      long limitedTimeRemainingTime = LimitedTimeRemainingTime(itemMessage);

      view.Configure(new ShopItemViewConfig {
        controller          = this,
        itemMessage         = itemMessage,
        newBadgeVisible     = itemMessage.IsNewInStore(),
        featuredBadgeVisible     = itemMessage.IsFeatured(),
        saleTagVisible      = itemMessage.IsOnSale(),
        storageAmount       = storageAmount,
        limitedTimeRemainingTime = limitedTimeRemainingTime,
        isUnlocked          = isVisibleForPurchase,
        unlockedCost        = currencyCost,
        unlockedIcon        = currencyIcon
      });

      // Creating the highlight turns off ShowHighlightArrow on ShopViewController, so the arrow is
      // shown once and is not created again when the cell is set up again.
      if (ShouldShowHighlightArrow(element.Index)) {
        MonoBehaviour mono = (MonoBehaviour)element;
        _highlightAction = new GameActionHighlightTransform(mono.transform);
        _highlightAction.Execute();
        _shopViewController.ShowHighlightArrow = false;
      }
    }

    public void OnCleanupElement(ICollectionViewElement element) {
      var view = element as ShopItemView;
      view.CleanUp();

      // Only the cell at the initial index carries the highlight, so cleaning up that cell undoes
      // it. A later setup does not recreate it, because ShowHighlightArrow is already false.
      if (element.Index == _shopViewController.InitialItemIndex && _highlightAction != null) {
        _highlightAction.Undo();
        _highlightAction = null;
      }
    }

    private bool ShouldShowHighlightArrow(int elementIndex) {
      var itemMessage = GetElementData(elementIndex);
      // All four must hold: the flag is on, the item is unlocked, no highlight exists yet, and the
      // index is the initial item index.
      return _shopViewController.ShowHighlightArrow && itemMessage.IsUnlocked() && _highlightAction == null && elementIndex == _shopViewController.InitialItemIndex;
    }

    /// <summary>
    /// Gives null for a null list or for an index at or past Count.
    /// </summary>
    public AppItemMessage GetElementData(int index) {
      // logic to get data
      return (_shopItemList == null || index >= _shopItemList.Count) ? null : _shopItemList[index];
    }

    #endregion

    public void CellTapped(int index) {
      var itemMessage = GetElementData(index);
      // Uses the same buyability test as OnSetupElement. Hidden or maxed items open a
      // ShopItemLockedViewController dialog, and all others pass the base item id to
      // ShopViewController.
      if (itemMessage.IsVisibleInStore() == false || itemMessage.PlacedMaxNumberForLevel() == true) {
        ShopItemLockedViewController lockedDialog = new ShopItemLockedViewController(GetElementData(index));
        ShopItemLockedViewController.Present(lockedDialog);
      } else {
        _shopViewController.OnItemTapped(GetElementData(index).BaseItem.itemId);
      }
    }

    private long LimitedTimeRemainingTime(AppItemMessage itemMessage) {
      // Returns the end time minus TimeUtils.Now in the same units; for example, end 1000 and now
      // 940 give 60. Items that are not limited-time, or that have an end time of 0, give 0. A
      // past end time gives a negative value, which the view shows as expired.
      if(!itemMessage.IsLimitedTimeItem || itemMessage.LimitedTimeEndTime == 0) {
        return 0L;
      }
      return itemMessage.LimitedTimeEndTime - TimeUtils.Now;
    }

    public int InitialItemIndex {
      get {
        return _shopViewController.InitialItemIndex;
      }
    }

    private int GetIndexForItemId(int itemId) {
      // A linear search that returns the first matching position, or -1 when the id is absent.
      for (int i = 0; i < _shopItemList.Count; i++) {
        var item = _shopItemList[i];
        if (itemId == item.ItemId) {
          return i;
        }
      }

      return -1;
    }
  }
}
