namespace Belsavel.UI
{
    /// <summary>
    /// A list of element views built from a data provider.
    /// </summary>
    public interface ICollectionView
    {
        ICollectionElementCallbackSubscriber ElementCallbackSubscriber { set; }
        ICollectionViewDataProvider DataProvider { set; }
        CollectionElementSelector ElementSelector { get; }
        void ReloadData();
        void ReloadIndex(int index);
    }
}
