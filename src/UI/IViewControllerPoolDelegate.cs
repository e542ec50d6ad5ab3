namespace Belsavel.UI
{
    /// <summary>
    /// Says how many view controllers a ViewControllerPool holds, makes a new one for an index and
    /// gives an existing one the data of its index.
    /// </summary>
    public interface IViewControllerPoolDelegate<T> where T : IPoolableViewController
    {
        int PoolCount { get; }
        T MakePoolableViewController(int index);
        void ConfigurePoolableViewController(T controller, int index);
    }
}
