namespace Belsavel.UI
{
    /// <summary>
    /// A view controller that a ViewControllerPool presents once, refreshes on later pool
    /// refreshes and dismisses when it is no longer needed.
    /// </summary>
    public interface IPoolableViewController
    {
        void Present();
        void Refresh();
        void Dismiss();
    }
}
