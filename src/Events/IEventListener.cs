namespace Belsavel.Events
{
    /// <summary>
    /// Each AttachToEvents needs a matching DetachFromEvents before the listener is discarded, so
    /// that it stops receiving OnEventReceived calls.
    /// </summary>
    public interface IEventListener
    {
        /// <summary>
        /// Subscribes the provided IEventListener's OnEventReceived method to a SignalR 
        /// AsyncObservable instance based on the provided event identifier.
        /// </summary>
        void AttachToEvents();

        /// <summary>
        /// Called when an event is received. Each event listener will handle processing an event in its OnEventReceived method.
        /// </summary>
        /// <param name="eventReceived">The event that is passed upon firing the event. The event message contains the event identifier.
        /// This event identifier is used as a mechanism to dispatch an event to the appropriate IEventListener's OnEventReceived method. </param>
        void OnEventReceived(IEvent eventReceived);

        /// <summary>
        /// Unsubscribes the provided IEventListener's OnEventReceived method to a SignalR 
        /// AsyncObservable instance based on the provided event identifier.
        /// </summary>
        void DetachFromEvents();
    }
}
