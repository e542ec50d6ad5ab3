namespace Belsavel.CellBoard
{
    /// <summary>
    /// The items kept in the board's storage (the board's storedItems): items taken off the board and
    /// items the player got to place later.
    /// </summary>
    public class BoardStorageManager : Singleton<BoardStorageManager>
    {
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
