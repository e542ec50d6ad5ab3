using System;
namespace Belsavel.Core
{
    /// <summary>
    /// Represents an observable property changed event stream.
    /// </summary>
    public interface IPropertyObservable<out T>
    {
        /// <summary>
        /// Subsribes an observer to the observable event stream.
        /// </summary>
        /// <param name="observer">The observer to add to the event stream.</param>
        IDisposable Subscribe(IPropertyObserver<T > observer);
    }
}
