namespace Belsavel.UI
{
    /// <summary>
    /// A component on the collection view's object, told when a reload has placed every element.
    /// </summary>
    public interface ICollectionViewCallbackSubscriber
    {
        void OnCollectionLayoutComplete(ICollectionView collectionView);
    }
}
