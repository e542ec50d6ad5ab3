namespace Belsavel.UI
{
    /// <summary>
    /// Gives the data that the element at an index shows.
    /// </summary>
    public interface ICollectionElementDataProvider<T>
    {
        T GetElementData(int index);
    }
}
