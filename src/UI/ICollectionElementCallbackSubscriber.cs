namespace Belsavel.UI
{
    /// <summary>
    /// Sets up an element view when the collection view shows it at element.Index, and cleans it
    /// up before it shows another index or goes away.
    /// </summary>
    public interface ICollectionElementCallbackSubscriber
    {
        void OnSetupElement(ICollectionViewElement element);
        void OnCleanupElement(ICollectionViewElement element);
    }
}
