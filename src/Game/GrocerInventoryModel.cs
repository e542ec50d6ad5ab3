/*
 * Tracks which grocer shop is selected, as an index into GrocerOrderRegistry. It caches one
 * GrocerElementInventoryModel per shop cell id, so each shop's model is built once and reused. The
 * selection changes through RefreshModel, the Reorder methods and next/previous stepping; each
 * sets the index and then loads that shop's model into the cache. The storage queries measure the
 * storage of the first item in the selected shop. The constructor already calls RefreshModel, so
 * the registry is built and a shop selected on creation.
 */
namespace Belsavel.Game
{
    using Belsavel.CellBoard;
    using Belsavel.Core;
    using Belsavel.Utils;
    using Belsavel.CellBoard.Boards;
    using UnityEngine;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class GrocerInventoryModel : IGrocerInventoryDataSource, IGrocerInventoryDelegate 
    {
        /// <summary>
        /// The key is the shop's cell id, not its index in GrocerOrderRegistry, which moves as shops
        /// get ready.
        /// </summary>
        Dictionary<ulong, GrocerElementInventoryModel> _cachedGrocerModels = new Dictionary<ulong, GrocerElementInventoryModel>();

        /// <summary>
        /// An index into GrocerOrderRegistry, not a cell id, and it starts at 0. It holds only
        /// while the registry order holds, which is why RefreshModel finds the shop again by cell
        /// id.
        /// </summary>
        private int _currentShopIndex;


        public GrocerInventoryModel() {
            RefreshModel();
        }

        public bool ShouldShowCloseButton {
            get 
            {
                return true;
            }
        }

        public bool IsCurrentGrocerBuilt {
            get {
                // The cell returned by CellRegistry is used without a null check, so the selected
                // cell must exist.
                var cell = CellRegistry.Instance.GetCellById(this.CurrentGrocerCellId);
                return cell.IsFullyBuilt();
            }
        }

        public ulong CurrentGrocerCellId {
            get {
                var grocerOrderEntry = GrocerOrderRegistry.GrocerOrderAtIndex(this._currentShopIndex);
                if (grocerOrderEntry == null)
                {
                    // Returns 0 when the registry has no entry at the current index.
                    return 0ul;
                }
                    
                return grocerOrderEntry.cellId;
            }
        }

        GrocerElementInventoryModel CurrentGrocerModel 
        {
            get {
                // Null until LoadGrocerModel has cached the selected cell, which Initialize does.
                if (!_cachedGrocerModels.ContainsKey(this.CurrentGrocerCellId))
                {
                    return null;
                }

                return _cachedGrocerModels[this.CurrentGrocerCellId];
            }
        }

        public int NumberOfAvailableShops {
            get 
            {
                var totalAvailableShops = 0;
                foreach (var grocerOrderEntry in GrocerOrderRegistry.GrocerOrderList)
                {
                    // Only the first cell holding the grocer's item id is checked for readiness,
                    // so each registry entry adds at most one to the count.
                    var shops = GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellsWithItemId(grocerOrderEntry.itemId);
                    if (shops != null && shops.Length > 0 && shops[0].BaseCell.IsReady())
                    {
                        totalAvailableShops++;
                    }
                }
                
                return totalAvailableShops;
            }
        }

        public int CurrentShopIndex
        {
            get 
            {
                return _currentShopIndex;
            }
        }

        public static bool IsItemInGrocers(int itemId)
        {
            return GrocerOrderRegistry.ContainsItemId(itemId);
        }

        public void ReorderByIngredient(int ingredientItemId)
        {
            // The storage cell maps the ingredient, through GetMoreItemId, to the item id of a
            // grocer. The default grocer is used only when there is no storage cell. If the mapped
            // id has no registry entry, the selection does not change.
            var storageCell = BoardStorageManager.Instance.GetDefaultStorageCell();
            var grocerOrderEntry = GrocerOrderRegistry.DefaultGrocer;
            
            if (storageCell != null) {
                var moreItemId = storageCell.GetMoreItemId(ingredientItemId);
                grocerOrderEntry = GrocerOrderRegistry.GrocerOrderWithItemId(moreItemId);
            }
            
            if (grocerOrderEntry != null) {
                Initialize(grocerOrderEntry.cellId, grocerOrderEntry.itemId);
            }
        }

        public void ReorderByCellAndItemId(ulong cellId, int itemId)
        {
            Initialize(cellId, itemId);
        }

        private void Initialize(ulong cellId, int itemId)
        {
            // The shop index is found from the item id alone.
            _currentShopIndex = GrocerOrderRegistry.IndexOfGrocerOrder(itemId);
            LoadGrocerModel(this._currentShopIndex);
        }

        public void RefreshModel()
        {
            // The registry is rebuilt before the shown grocer, or else the default one, is looked
            // up, so the selection reflects the current board.
            var shownCellId = CurrentGrocerCellId;
            GrocerOrderRegistry.Initialize();
            // Falls back to the default grocer when the shown cell is no longer listed, for
            // example when nothing was selected and CurrentGrocerCellId gave 0.
            var grocerEntry = GrocerOrderRegistry.GrocerOrderList.FirstOrDefault(grocerOrder => grocerOrder.cellId == shownCellId) ?? GrocerOrderRegistry.DefaultGrocer;
            if (grocerEntry != null)
            {
                Initialize(grocerEntry.cellId, grocerEntry.itemId);
            }
        }

        public int GetCurrentStorageCount() {
            if (CurrentGrocerModel == null || CurrentGrocerModel.GrocerItems.Count <= 0)
            {
                return 0;
            }

            // The first item in the shop's list is the one whose storage is measured;
            // GetStorageCapacity and GetStorageCellBehaviour make the same choice.
            int itemId = CurrentGrocerModel.GrocerItems[0].ItemId;

            return BoardStorageManager.Instance.GetCurrentSpaceUsedForItem(itemId);
        }

        public int GetStorageCapacity() {
            if (CurrentGrocerModel == null || CurrentGrocerModel.GrocerItems.Count <= 0)
            {
                return 0;
            }
            
            int itemId = CurrentGrocerModel.GrocerItems[0].ItemId;
            
            return BoardStorageManager.Instance.GetCapacityForItem(itemId);
        }

        public StorageCellBehaviour GetStorageCellBehaviour() {
            if (CurrentGrocerModel == null || CurrentGrocerModel.GrocerItems.Count <= 0)
            {
                return null;
            }

            var itemId = CurrentGrocerModel.GrocerItems[0].ItemId;
            var storageType = BoardStorageManager.Instance.GetStorageTypeForItem(itemId);
            return BoardStorageManager.Instance.GetStorageCellForType(storageType);
        }    

        public bool IsStorageOverCapacity()
        {
            var currentSize = GetCurrentStorageCount();
            var capacity = GetStorageCapacity();
            
            // Being exactly full counts as over capacity. With no current model both values are 0,
            // and 0 >= 0 returns true.
            return (currentSize >= capacity);
        }

        public GrocerElementInventoryModel LoadGrocerModel(int shopIndex)
        {
            var grocerOrderEntry = GrocerOrderRegistry.GrocerOrderAtIndex(shopIndex);
            if(grocerOrderEntry == null) {
                return null;
            }

            // Cached models are never removed or rebuilt here, so a shop keeps its first model
            // across RefreshModel calls.
            if (_cachedGrocerModels.ContainsKey(grocerOrderEntry.cellId))
            {
                return _cachedGrocerModels[grocerOrderEntry.cellId];
            }
                                                                                        
            var grocerModel = new GrocerElementInventoryModel(grocerOrderEntry.cellId, grocerOrderEntry.itemId);
            _cachedGrocerModels.Add(grocerOrderEntry.cellId, grocerModel);
            return grocerModel;
        }

        public void OnNextGrocerModel() 
        {
            // The wrap bound is NumberOfAvailableShops, the count of shops with a ready cell, not
            // the length of the registry.
            _currentShopIndex = MathUtils.Wrap(_currentShopIndex + 1, 0, this.NumberOfAvailableShops);
            LoadGrocerModel(this._currentShopIndex);
        }

        public void OnPrevGrocerModel() 
        {
            _currentShopIndex = MathUtils.Wrap(_currentShopIndex - 1, 0, this.NumberOfAvailableShops);
            LoadGrocerModel(this._currentShopIndex);
        }
    }
}
