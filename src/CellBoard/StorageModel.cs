using System.Collections.Generic;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The data of a storage cell: the items it lists, their counts in the board's storage, its
    /// capacity (its item's storage.capacity) and its upgrade. A subclass builds the list
    /// (OnStorageChanged) and runs SetupModel once its own fields are ready, and again when the cell's
    /// item changes.
    /// </summary>
    public abstract class StorageModel
    {
        protected List<StorageSourceItem> _storageItems = new List<StorageSourceItem>();
        protected ulong _cellId;

        protected StorageModel(int storageTypeId, ulong cellId, int itemId)
        {
        }

        public int StorageTypeId { get; private set; }

        public int StorageCapacity { get; private set; }

        public abstract ConstructablePartList PartsForUpgrade { get; }

        public abstract int BuyAllCost { get; }

        public abstract bool NeedsParts { get; }

        public abstract bool HasUpgrade { get; }

        public abstract int UpgradeCapacity { get; }

        public abstract bool IsDiscardingEnabled { get; }

        public abstract int CurrentStorageCount { get; }

        public abstract int BuyAllPartsCurrencyMissing { get; }

        public int CurrentTotalItemCount
        {
            get { return _storageItems.Count; }
        }

        public int GetItemIdFromIndex(int index)
        {
            return _storageItems[index].itemId;
        }

        public int GetNumberInStorage(int itemId)
        {
            return BoardStorageManager.Instance.GetNumberInStorage(itemId);
        }

        public abstract string GetItemThumbnail(int itemId);

        public abstract string GetItemName(int itemId);

        public abstract string GetMoreItemThumbnail(int itemId);

        public abstract string GetMoreItemName(int itemId);

        public abstract int GetMoreItemId(int itemId);

        public abstract bool BuyAllParts();

        public abstract bool UpgradeStorage();

        /// <summary>
        /// Throws the amount of the item away: the server is told, the board's storage gives it up and
        /// the list is built again. False, changing nothing, when it can't be discarded.
        /// </summary>
        public bool DiscardItem(int itemId, int amount)
        {
            if (!CanDiscardItem(itemId, amount))
            {
                return false;
            }
            SendDiscardChangeEvent(itemId, amount);
            BoardStorageManager.Instance.TakeBoardItems(itemId, amount);
            HandleOnStorageUpdated();
            return true;
        }

        /// <summary>
        /// Builds the list again from the board's storage.
        /// </summary>
        public void HandleOnStorageUpdated()
        {
            OnStorageChanged();
        }

        protected virtual void SetupModel(int storageTypeId, ulong cellId, int itemId)
        {
            StorageTypeId = storageTypeId;
            _cellId = cellId;
            StorageCapacity = CellBoardItemList.Instance.LoadById(itemId).CellBoardItem.storage.capacity;
            OnItemListChanged();
            OnStorageChanged();
        }

        protected abstract void OnItemListChanged();

        protected abstract void OnStorageChanged();

        protected abstract void SendDiscardChangeEvent(int itemId, int amount);

        /// <summary>
        /// At least one and no more than are stored.
        /// </summary>
        protected virtual bool CanDiscardItem(int itemId, int amount)
        {
            return amount > 0 && amount <= GetNumberInStorage(itemId);
        }
    }
}
