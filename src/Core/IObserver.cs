namespace Belsavel.Core
{
    /// <summary>
    /// Provides a mechanism for receiving push-based notifications.
    /// </summary>
    public interface IObserver<in T>
    {
        void OnCompleted();

        void OnError(System.Exception exception);

        /// <summary>
        /// Called once for each value the subscribed stream pushes.
        /// </summary>
        void OnNext(T value);
    }
}
