/*
 * Supplies the shop's category list with its data: the element count, one cell name, a fixed cell
 * size and an AppCategorySlotMessage per index. It also passes cell taps on to ShopViewController
 * and reads the current selection back from it. ReloadData calls Configure on the view again,
 * which registers this object once more and reloads every element.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game {
  public class ShopCategoryCollectionViewController : ICollectionElementDataProvider < AppCategorySlotMessage >,
                                                      ICollectionElementCallbackSubscriber,
                                                      ICollectionViewDataProvider {
    private ShopCategoryCollectionView _collectionView;
    private List<AppCategorySlotMessage> _categoryList;
    private ShopViewController _shopViewController;

    public ShopCategoryCollectionViewController(ShopCategoryCollectionView inView,
                                                List < AppCategorySlotMessage > inList,
                                                ShopViewController inController) {
      _collectionView = inView;
      _categoryList = inList;
      _shopViewController = inController;
    }

    /// <summary>
    /// One static size is shared by every instance and is returned as both the preferred and the
    /// minimum size of every cell, so changing it changes all category cells.
    /// </summary>
    public static Size cellSize = new Size(110f, 76f);

    public void ReloadData() {
      _collectionView.Configure(this);
    }

    private void Dismiss() {
    }

    #region CollectionView

    /// <summary>
    /// A null list counts as empty, so the view builds no cells instead of throwing.
    /// </summary>
    public int GetElementsCount() {
      return _categoryList == null ? 0 : _categoryList.Count;
    }

    /// <summary>
    /// Every index returns the same element name, so every cell is the same kind of element.
    /// </summary>
    public string GetElementName(int index) {
      return "ShopCategoryCell";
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

    /// <summary>
    /// Both flexible sizes are 0 and the minimum size equals the preferred size, so each cell keeps
    /// the fixed 110 by 76 size.
    /// </summary>
    public int GetElementFlexibleWidth(int index) {
      return 0;
    }

    public int GetElementFlexibleHeight(int index) {
      return 0;
    }

    /// <summary>
    /// The element must be a ShopCategoryItemView, because the as cast gives null otherwise and the
    /// Configure call would then throw. The category data comes from GetElementData for the
    /// element's own index.
    /// </summary>
    public void OnSetupElement(ICollectionViewElement element) {
      var view = element as ShopCategoryItemView;

      view.Configure(new ShopCategoryItemViewConfig {
        controller      = this,
        categoryMessage = GetElementData(element.Index)
      });
    }

    public void OnCleanupElement(ICollectionViewElement element) {
      var view = element as ShopCategoryItemView;
      view.Cleanup();
    }

    /// <summary>
    /// Gives null for a null list or for an index outside 0..Count-1; for example, index 5 with 5
    /// categories gives null.
    /// </summary>
    public AppCategorySlotMessage GetElementData(int index) {
      // logic to get data
      return (_categoryList == null || index >= _categoryList.Count || index < 0) ? null : _categoryList[index];
    }

    #endregion

    /// <summary>
    /// ShopCategoryItemView calls this after a touch, and the index is passed on unchanged.
    /// </summary>
    public void OnCellTapped(int index) {
      _shopViewController.OnCategoryTapped(index);
    }

    /// <summary>
    /// Reads ShopViewController on every access instead of caching the value, so Configure and the
    /// post-layout scroll both use the current selection.
    /// </summary>
    public int SelectedCategoryIndex {
      get {
        return _shopViewController.SelectedCategoryIndex;
      }
    }
  }
}
