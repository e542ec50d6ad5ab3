namespace Belsavel.Items
{
    /// <summary>
    /// The item dictionary seen through the items' base data.
    /// </summary>
    public class ItemList : BaseItemList<IItemMessage, ItemList>
    {
    }
}
