using System.Collections.Generic;

namespace Belsavel.Events
{
    /// <summary>
    /// Delivers gameplay events to the listeners attached to their kind. Listeners attach with any
    /// event of a kind (usually its shared event); a broadcast reaches every listener attached to
    /// the broadcast event's identifier, in the order they attached.
    /// </summary>
    public static class EventManager
    {
        private static readonly Dictionary<string, List<IEventListener>> _listeners = new Dictionary<string, List<IEventListener>>();

        /// <summary>
        /// Attaching a listener that is already attached to the kind does nothing.
        /// </summary>
        public static void AttachListenerToEvent(IEvent eventType, IEventListener listener)
        {
            string identifier = eventType.GetEventIdentifier();
            List<IEventListener> listeners;
            if (!_listeners.TryGetValue(identifier, out listeners))
            {
                listeners = new List<IEventListener>();
                _listeners[identifier] = listeners;
            }
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public static void DetachListenerForEvent(IEvent eventType, IEventListener listener)
        {
            List<IEventListener> listeners;
            if (_listeners.TryGetValue(eventType.GetEventIdentifier(), out listeners))
            {
                listeners.Remove(listener);
            }
        }

        /// <summary>
        /// The listeners are those attached when the broadcast starts, so one that detaches or
        /// attaches another while handling the event does not change this delivery.
        /// </summary>
        public static void BroadcastEvent(IEvent eventToBroadcast)
        {
            List<IEventListener> listeners;
            if (!_listeners.TryGetValue(eventToBroadcast.GetEventIdentifier(), out listeners))
            {
                return;
            }
            foreach (IEventListener listener in listeners.ToArray())
            {
                listener.OnEventReceived(eventToBroadcast);
            }
        }
    }
}
