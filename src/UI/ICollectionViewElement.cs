namespace Belsavel.UI
{
    /// <summary>
    /// The view of one element of a collection view. The collection view sets its index before the
    /// data provider sets it up.
    /// </summary>
    public interface ICollectionViewElement
    {
        int Index { get; set; }
    }
}
