using System.Collections.Generic;
using System.Linq;
using Belsavel.Game;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The items kept in the board's storage (the board's storedItems): items taken off the board and
    /// items the player got to place later. Each item belongs to a storage type (BoardStorageTypeMap
    /// by the item's kind; 0, unlimited, for the kinds it does not name); the pantry holds type 1.
    /// </summary>
    public class BoardStorageManager : Singleton<BoardStorageManager>
    {
        private const int kUnlimitedStorageType = 0;
        private const int kDefaultStorageType = 1;
        private const string kIngredientKind = "Ingredient";
        private const string kPartKind = "ConstructablePart";

        /// <summary>
        /// The storage cell of the pantry on the board; null when there is none.
        /// </summary>
        public StorageCellBehaviour GetDefaultStorageCell()
        {
            return CellRegistry.Instance.Cells.Select(cell => cell.GetComponent<StorageCellBehaviour>())
                .FirstOrDefault(storage => storage != null && storage.Cell.item.ItemInfo.CellBoardItem.subCategory == kDefaultStorageType);
        }

        /// <summary>
        /// A new list of the stored items of the storage type.
        /// </summary>
        public List<int> GetItemsFromStorageType(int storageType)
        {
            return SharedBoard.Instance.Data.storedItems.Where(stored => stored.Value > 0 && GetStorageTypeForItem(stored.Key) == storageType)
                .Select(stored => stored.Key).ToList();
        }

        public int GetStorageTypeForItem(int itemId)
        {
            var item = CellBoardItemList.Instance.LoadById(itemId) as AppItemMessage;
            string kind = item == null ? null : item.IsIngredient ? kIngredientKind : item.IsConstructablePart ? kPartKind : null;
            int storageType;
            return kind != null && BoardStorageTypeMap.Instance.Data.data.TryGetValue(kind, out storageType) ? storageType : kUnlimitedStorageType;
        }

        public bool HasItem(int itemId)
        {
            return GetNumberInStorage(itemId) > 0;
        }

        public int GetNumberInStorage(int itemId)
        {
            BoardMessage board = SharedBoard.Instance.Data;
            int count;
            return board != null && board.storedItems.TryGetValue(itemId, out count) ? count : 0;
        }

        /// <summary>
        /// Puts one of the item into storage; false before the board's data is there.
        /// </summary>
        public bool StoreBoardItem(int itemId)
        {
            BoardMessage board = SharedBoard.Instance.Data;
            if (board == null)
            {
                return false;
            }
            board.storedItems[itemId] = GetNumberInStorage(itemId) + 1;
            return true;
        }

        /// <summary>
        /// Takes count of the item out of storage; false, taking none, when fewer are stored.
        /// </summary>
        public bool TakeBoardItems(int itemId, int count)
        {
            int stored = GetNumberInStorage(itemId);
            if (count < 0 || stored < count)
            {
                return false;
            }
            SharedBoard.Instance.Data.storedItems[itemId] = stored - count;
            return true;
        }
    }
}
