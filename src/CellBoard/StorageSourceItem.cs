namespace Belsavel.CellBoard
{
    /// <summary>
    /// An item listed by a storage, with the item that supplies more of it (0 for none).
    /// </summary>
    public class StorageSourceItem
    {
        public int itemId;
        public int sourceItemId;
    }
}
