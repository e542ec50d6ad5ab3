/*
 * Orders one category's shop items for display, using a comparer built from a precomputed map of
 * maxed-out items and the featured list. Items hidden from the store, or placed up to their
 * level's maximum, sort after every buyable item. Buyable items sort on-sale first, then featured,
 * then by DisplayOrder. Unbuyable items sort hidden before maxed, then by ascending MinLevel, then
 * featured first, then by DisplayOrder. The list returned by the slot list is sorted in place and
 * returned.
 */
using System.Collections.Generic;

namespace Belsavel.Game {
  public class ShopItemSorter {
    private class Comparer : IComparer < AppItemMessage > {
      /// <summary>
      /// Keyed by item id; a value of true means the item is visible and at its placement limit.
      /// </summary>
      private Dictionary<int, bool> _maxedItems;
      private List<AppItemMessage> _featuredItems;

      public Comparer(Dictionary<int, bool> maxedItems, List<AppItemMessage> featuredItems) {
        _maxedItems = maxedItems;
        _featuredItems = featuredItems;
      }

      public int Compare(AppItemMessage msg1, AppItemMessage msg2) {
        // Visibility is checked first, so the map is read only for visible items. A visible item
        // that is missing from the map would throw KeyNotFoundException.
        bool msg1NotAllowed = !msg1.IsVisibleInStore() || _maxedItems[msg1.ItemId];
        bool msg2NotAllowed = !msg2.IsVisibleInStore() || _maxedItems[msg2.ItemId];

        if (msg1NotAllowed != msg2NotAllowed) {
          // false sorts before true, so buyable items come first.
          return msg1NotAllowed.CompareTo(msg2NotAllowed);
        }

        if (msg1NotAllowed) {
          return CompareUnavailableItems(msg1, msg2);
        }

        return CompareAvailableItems(msg1, msg2);
      }

      private int CompareUnavailableItems(AppItemMessage msg1, AppItemMessage msg2) {
        if (msg1.IsVisibleInStore() != msg2.IsVisibleInStore()) {
          // false sorts before true, so hidden items come ahead of visible items that are maxed.
          return (msg1.IsVisibleInStore().CompareTo(msg2.IsVisibleInStore()));
        }

        // 2) Sort by min level
        if (msg1.MinLevel != msg2.MinLevel) {
          return (msg1.MinLevel.CompareTo(msg2.MinLevel));
        }

        // 3) Featured items
        bool msg1Featured = _featuredItems.Contains(msg1);
        bool msg2Featured = _featuredItems.Contains(msg2);
        if (msg1Featured != msg2Featured) {
          // The operands are swapped so that featured items come first. With msg1 featured and
          // msg2 not, false.CompareTo(true) gives -1.
          return (msg2Featured.CompareTo(msg1Featured));
        }

        return msg1.DisplayOrder.CompareTo(msg2.DisplayOrder);
      }

      private int CompareAvailableItems(AppItemMessage msg1, AppItemMessage msg2) {
        // 1) On Sale
        bool msg1OnSale = msg1.IsOnSale();
        bool msg2OnSale = msg2.IsOnSale();
        if (msg1OnSale != msg2OnSale) {
          // The operands are swapped so that sale items come first.
          return (msg2OnSale.CompareTo(msg1OnSale));
        }

        // 2) Featured items
        bool msg1Featured = _featuredItems.Contains(msg1);
        bool msg2Featured = _featuredItems.Contains(msg2);
        if (msg1Featured != msg2Featured) {
          return (msg2Featured.CompareTo(msg1Featured));
        }

        return msg1.DisplayOrder.CompareTo(msg2.DisplayOrder);
      }
    }

    private AppCategorySlotList _slotList;

    public ShopItemSorter(AppCategorySlotList slotList) {
      _slotList = slotList;
    }

    /// <summary>
    /// A convenience wrapper that builds a throwaway sorter for a single call.
    /// </summary>
    public static List<AppItemMessage> GetSortedShopItemsForCategorySlot(AppCategorySlotList slotList, int category) {
      var sorter = new ShopItemSorter(slotList);
      return sorter.GetSortedShopItemsForCategorySlot(category);
    }

    public List<AppItemMessage> GetSortedShopItemsForCategorySlot(int category) {
      var items = _slotList.GetShopItemsForCategorySlot(category);

      // 0) Allow bought items to go to the end of the list
      var placedMap = new Dictionary<int, bool>();
      for (int i = 0; i < items.Count; i++) {
        AppItemMessage item = items[i];
        // Add throws if two items share an ItemId. Storing visible && maxed here lets the comparer
        // read the map instead of calling PlacedMaxNumberForLevel on every comparison.
        placedMap.Add(item.ItemId, item.IsVisibleInStore() && item.PlacedMaxNumberForLevel());
      }

      List<AppItemMessage> features = _slotList.GetFeaturedItems();
      // List.Sort is not stable, so items that are equal on every key may change order.
      items.Sort(new Comparer(placedMap, features));
      return items;
    }
  }
}
