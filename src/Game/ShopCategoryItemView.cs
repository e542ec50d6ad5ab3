/*
 * Draws one category cell: its name, an icon that switches to a "_selected" variant while the cell
 * is selected, and a badge that counts new items in the category. Configure stores both image
 * names, sets the name and computes the badge. The Selected setter then drives the toggle, the
 * name label's visibility and the icon. A touch on the toggle is reported first to the collection
 * view's selection callback and then to the controller. The badge is hidden once a selected cell
 * is deselected.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;
using ToggleExtensions = Belsavel.UI.ToggleExtensions;

namespace Belsavel.Game {
  public class ShopCategoryItemViewConfig {
    public ShopCategoryCollectionViewController controller;
    public AppCategorySlotMessage               categoryMessage;
  }

  public class ShopCategoryItemView : MonoBehaviour,
                                      IConfigurable < ShopCategoryItemViewConfig >,
                                      ICollectionViewElement,
                                      ISelectableElement {
    [SerializeField] private FontController _categoryName;

    [SerializeField] private Image _categoryIcon;

    [SerializeField] private Image _newBadgeIcon;

    [SerializeField] private FontController _newCountLabel;

    [SerializeField] private Toggle _toggle;

    public int Index { get; set; }

    public bool Selected {
      get {
        return _selected;
      }
      set {
        // Only a change from true to false hides the badge. Setting false on a cell that is
        // already unselected leaves the count showing.
        if (_selected == true && value == false) {
          UpdateNewItemCount(0);
        }

        _selected = value;
        _toggle.SetIsOn(_selected);
        UpdateImages();
      }
    }

    public ElementSelectionCallback OnElementSelected { get; set; }

    private ShopCategoryCollectionViewController _controller;
    private string                               _selectedCategoryImage;
    private string                               _categoryImage;
    private bool                                 _selected;

    /// <summary>
    /// categoryMessage must not be null. Configure does not call UpdateImages, so no icon is loaded
    /// until Selected is next set.
    /// </summary>
    public void Configure(ShopCategoryItemViewConfig config) {
      _controller = config.controller;

      var categoryMessage = config.categoryMessage;
      _categoryImage         = categoryMessage.BaseCategorySlot.image;
      _selectedCategoryImage = GetSelectedCategoryImageName(_categoryImage);
      _categoryName.text     = categoryMessage.BaseCategorySlot.name;
      ConfigureNewItemCountIcon(categoryMessage.Category);
    }

    private void UpdateImages() {
      // Only the selected cell shows its name label; unselected cells show the icon alone.
      if (_selected == true) {
        _categoryName.gameObject.SetActive(true);
        _categoryIcon.AsyncLoadSprite(_selectedCategoryImage);
      } else {
        _categoryName.gameObject.SetActive(false);
        _categoryIcon.AsyncLoadSprite(_categoryImage);
      }
    }

    /// <summary>
    /// Inserts "_selected" before the extension, so "hat.png" becomes "hat_selected.png". Only the
    /// first two dot-separated parts are kept: "a.b.png" gives "a_selected.b". A name with no dot
    /// makes index 1 out of range.
    /// </summary>
    private string GetSelectedCategoryImageName(string imageName) {
      var imageNameSplit = imageName.Split('.');
      return string.Format("{0}_selected.{1}", imageNameSplit[0], imageNameSplit[1]);
    }

    public void Cleanup() {
    }

    public void OnCategoryChanged(bool enabled) {
      // Ignores changes that did not come from a touch. Setting Selected from code flips the
      // toggle, and without this check that change would call back into the selection callback and
      // the controller.
      if (_toggle.WasTouched() == false) {
        return;
      }

      if (OnElementSelected != null) {
        OnElementSelected(this, enabled);
      }

      _controller.OnCellTapped(Index);
    }

    /// <summary>
    /// Counts the category's items whose AppItemMessage passes ShouldItemBeNewInStore. For example,
    /// 4 items of which 2 are unseen, unlocked, not default and not loot give a badge of 2.
    /// </summary>
    private void ConfigureNewItemCountIcon(int[] category) {
      List<ICellBoardItemMessage> items = CellBoardItemList.Instance.GetItemsForCategory(category);
      int numberOfNewItems = 0;

      foreach (var item in items) {
        AppItemMessage itemMessage = AppItemList.Instance.LoadById(item.CellBoardItem.itemId);

        if (ShouldItemBeNewInStore(itemMessage)) {
          numberOfNewItems++;
        }
      }

      UpdateNewItemCount(numberOfNewItems);
    }

    private bool ShouldItemBeNewInStore(AppItemMessage item) {
      // All four conditions must hold for an item to count as new.
      return item.HasSeen() == false && item.IsDefault == false && item.IsUnlocked() == true && item.IsLoot() == false;
    }


    private void UpdateNewItemCount(int count) {
      // A count of zero hides the badge but leaves the old label text in place.
      if (count == 0) {
        _newBadgeIcon.gameObject.SetActive(false);
      } else {
        _newBadgeIcon.gameObject.SetActive(true);
        _newCountLabel.text = count.ToString();
      }
    }
  }
}
