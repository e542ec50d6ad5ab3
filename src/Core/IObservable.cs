namespace Belsavel.Core
{
    /// <summary>
    /// Represents an observable event stream.
    /// </summary>
    public interface IObservable<out T>
    {
        /// <summary>
        /// Subscribes an observer to the observable event stream.
        /// </summary>
        /// <param name="observer">The observer to add to the event stream.</param>
        System.IDisposable Subscribe(IObserver<T> observer);
    }
}
