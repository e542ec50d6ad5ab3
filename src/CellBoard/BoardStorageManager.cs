using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Events;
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
            return GetStorageCellForType(kDefaultStorageType);
        }

        /// <summary>
        /// The storage cell on the board that holds the storage type (its item's subCategory); null
        /// when there is none, as for the unlimited storage.
        /// </summary>
        public StorageCellBehaviour GetStorageCellForType(int storageType)
        {
            return CellRegistry.Instance.Cells.Select(cell => cell.GetComponent<StorageCellBehaviour>())
                .FirstOrDefault(storage => storage != null && storage.Cell.item.ItemInfo.CellBoardItem.subCategory == storageType);
        }

        /// <summary>
        /// The items that the player unlocked by buying them ahead of their level, kept in the
        /// player's data.
        /// </summary>
        public UserInfo Model
        {
            get { return UserInfo.Instance; }
        }

        /// <summary>
        /// How many of the item are stored.
        /// </summary>
        public int GetCurrentSpaceUsedByItem(int itemId)
        {
            return GetNumberInStorage(itemId);
        }

        /// <summary>
        /// How much of the storage that holds the item is in use: the count of all its items.
        /// </summary>
        public int GetCurrentSpaceUsedForItem(int itemId)
        {
            return GetItemsFromStorageType(GetStorageTypeForItem(itemId)).Sum(GetNumberInStorage);
        }

        /// <summary>
        /// The capacity of the storage that holds the item; without a storage cell (the unlimited
        /// storage) there is no limit.
        /// </summary>
        public int GetCapacityForItem(int itemId)
        {
            StorageCellBehaviour storage = GetStorageCellForType(GetStorageTypeForItem(itemId));
            return storage == null ? int.MaxValue : storage.GetCapacity();
        }

        public int GetAvailableSpaceForItem(int itemId)
        {
            return GetCapacityForItem(itemId) - GetCurrentSpaceUsedForItem(itemId);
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
            return StoreBoardItem(itemId, 1, false, false);
        }

        /// <summary>
        /// Puts count of the item into storage; false, storing none, before the board's data is
        /// there or, with checkCapacity, when its storage has no room for them. With broadcastGain
        /// the player is announced to have gained them.
        /// </summary>
        public bool StoreBoardItem(int itemId, int count, bool checkCapacity, bool broadcastGain)
        {
            BoardMessage board = SharedBoard.Instance.Data;
            if (board == null || (checkCapacity && GetAvailableSpaceForItem(itemId) < count))
            {
                return false;
            }
            board.storedItems[itemId] = GetNumberInStorage(itemId) + count;
            if (broadcastGain)
            {
                EventManager.BroadcastEvent(new GainItemEvent(itemId, count));
            }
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
