namespace Belsavel.Items
{
    /// <summary>
    /// An item message with its base data: id, name and quantity.
    /// </summary>
    public interface IItemMessage
    {
        BaseItemMessage BaseItem { get; }
    }
}
