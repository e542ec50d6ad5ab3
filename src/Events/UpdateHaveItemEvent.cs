using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Event for a change in whether the player has an item, matched by ItemId.
    /// </summary>
    internal class UpdateHaveItemEvent : IItemMatchable, IEvent
    {
        private static UpdateHaveItemEvent _sharedEvent;
        private static object _lock = new object();

        public UpdateHaveItemEvent() { }

        public UpdateHaveItemEvent(int itemId)
        {
            ItemId = itemId;
        }

        public int ItemId { get; set; }

        /// <summary>
        /// One reused instance, created under a lock on first use, for attaching listeners.
        /// </summary>
        public static UpdateHaveItemEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new UpdateHaveItemEvent();
                    }
                }
            }
            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "UpdateHaveItem";
        }
    }
}
