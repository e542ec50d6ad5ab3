/*
 * Keeps a static index of the grocer items on the board, keyed by cell id, and answers lookups by
 * item id, by cell id or by sorted position. The static constructor calls Initialize. Initialize
 * seeds the index from the cells already registered, then subscribes to board events so that
 * additions, removals and full reloads keep it in step. A flag turns repeated Initialize calls
 * into no-ops. Each entry stores the base item id that ItemUpgradeManager maps its item to, so a
 * lookup with any upgraded id of an item finds the same entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Game
{
    public static class GrocerOrderRegistry
    {
        static GrocerOrderRegistry()
        {
            Initialize();
        }

        public static void Initialize()
        {
            if (_isInitialized)
            {
                return;
            }

            HandleOnInitialCellsAddedToBoard(CellRegistry.Instance.Cells);
            BoardManager.OnInitialCellsAddedToBoard += HandleOnInitialCellsAddedToBoard;
            BoardManager.OnCellAddedToBoard += HandleOnCellAddedToBoard;
            BoardManager.OnCellRemovedFromBoard += HandleOnCellRemovedFromBoard;
            GrocerElementInventoryModel.GrocerModelUpgraded += OnGrocerModelUpgraded;

            _isInitialized = true;
        }

        private static void HandleOnCellRemovedFromBoard(Cell cell)
        {
            _grocerOrders.Remove(cell.CellId);
        }

        private static void HandleOnCellAddedToBoard(Cell cell)
        {
            var itemMessage = AppItemList.Instance.LoadById(cell.ItemId);

            // Cells whose item fails to load or is not a grocer item are ignored, so only grocers
            // ever enter the index.
            if (itemMessage == null || !itemMessage.IsGrocerItem)
            {
                return;
            }

            var baseItemId = ItemUpgradeManager.Instance.BaseItemId(cell.ItemId);
            var entry = new GrocerOrderEntry(cell.CellId, cell.ItemId, baseItemId, itemMessage.GrocerItem.DisplayOrder);

            _grocerOrders.Update(cell.CellId, entry);
        }

        private static void HandleOnInitialCellsAddedToBoard(IEnumerable<Cell> cells)
        {
            // The index is cleared first, so a full reload drops entries for cells that are no
            // longer in the new set.
            _grocerOrders.Clear();

            foreach (var cell in cells)
            {
                HandleOnCellAddedToBoard(cell);
            }
        }

        private static void OnGrocerModelUpgraded(GrocerElementInventoryModel model)
        {
            var grocerOrder = GrocerOrderWithCellId(model.CellId);

            if (grocerOrder == null)
            {
                return;
            }

            var cell = SharedBoard.Instance.GetCellById(grocerOrder.cellId);

            if (cell == null)
            {
                return;
            }

            // Only itemId is refreshed here; baseItemId and displayOrder keep the values recorded
            // when the cell was added.
            grocerOrder.itemId = cell.BaseCell.itemId;
        }

        public static int IndexOfGrocerOrder(int itemId)
        {
            var baseItemId = ItemUpgradeManager.Instance.BaseItemId(itemId);
            // The index refers to the sorted GrocerOrderList, not to dictionary order, and is -1
            // when no entry shares the base id.
            return GrocerOrderList.FindIndex(grocerOrder => grocerOrder.baseItemId == baseItemId);
        }

        public static bool ContainsItemId(int itemId)
        {
            return IndexOfGrocerOrder(itemId) >= 0;
        }

        public static GrocerOrderEntry GrocerOrderWithItemId(int itemId)
        {
            var baseItemId = ItemUpgradeManager.Instance.BaseItemId(itemId);
            return _grocerOrders.Values.FirstOrDefault(grocerOrder => grocerOrder.baseItemId == baseItemId);
        }

        public static GrocerOrderEntry GrocerOrderWithCellId(ulong cellId)
        {
            return _grocerOrders.Values.FirstOrDefault(grocerOrder => grocerOrder.cellId == cellId);
        }

        public static GrocerOrderEntry GrocerOrderAtIndex(int index)
        {
            // An out-of-range index falls back to the first sorted entry, which is null when the
            // registry is empty.
            if (index < 0 || index >= _grocerOrders.Count)
            {
                return DefaultGrocer;
            }

            return GrocerOrderList[index];
        }

        public static GrocerOrderEntry DefaultGrocer
        {
            get { return GrocerOrderList.FirstOrDefault(); }
        }

        public static List<GrocerOrderEntry> GrocerOrderList
        {
            get
            {
                // LINQ sorts are stable, so the second sort makes unlocked entries come first and
                // keeps displayOrder ascending within each group. Example: A(order 2, unlocked),
                // B(order 1, locked), C(order 1, unlocked) gives C, A, B. A new list is built on
                // every access.
                return _grocerOrders.Values
                                    .OrderBy(grocerOrder => grocerOrder.displayOrder)
                                    .OrderByDescending(grocerOrder => grocerOrder.unlocked)
                                    .ToList();
            }
        }

        #region Private Variables

        private static Dictionary<ulong, GrocerOrderEntry> _grocerOrders = new Dictionary<ulong, GrocerOrderEntry>();
        private static bool _isInitialized;

        #endregion
    }
}
