namespace Belsavel.UI
{
    /// <summary>
    /// Says how many elements a collection view shows, which prefab each one is and how it is
    /// sized.
    /// </summary>
    public interface ICollectionViewDataProvider
    {
        int GetElementsCount();
        string GetElementName(int index);
        Size GetElementSize(int index);
        Size GetElementMinSize(int index);
        int GetElementFlexibleWidth(int index);
        int GetElementFlexibleHeight(int index);
    }
}
