using System;

namespace Belsavel.Core
{
    /// <summary>
    /// Provides a mechanism for receiving push-based notifications of observed property and value changes.
    /// </summary>
    /// <typeparam name="T">The model type.</typeparam>
    public interface IPropertyObserver<in T>
    {
        /// <summary>
        /// Notifies the observer that the provider has finished a prolonged process.
        /// </summary>
        void OnCompleted();

         /// <summary>
         /// Notifies the observer that the provider has experienced an error condition.
         /// </summary>
         /// <param name="exception">An object that provides additional information about the error.</param>
        void OnError(Exception exception);
         
         /// <summary>
         /// Provides the observer with new data.
         /// </summary>
         /// <param name="value">The object that is notifiying the observer.</param>
         /// <param name="propertyValue">The new value of the observable property.</param>
        void OnNext(T value, object propertyValue);

        /// <summary>
        /// Returns the name of the watched property. The propertyValue passed to OnNext is that
        /// property's new value, typed as object, so the observer must cast it.
        /// </summary>
        string GetObservedProperty();
    }
}
