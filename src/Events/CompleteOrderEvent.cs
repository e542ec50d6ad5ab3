namespace Belsavel.Events
{
    /// <summary>
    /// Event for completing an order-board order; it carries nothing, so the shared instance is
    /// broadcast.
    /// </summary>
    internal class CompleteOrderEvent : IEvent
    {
        private static CompleteOrderEvent _sharedEvent;
        private static object _lock = new object();

        public static CompleteOrderEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new CompleteOrderEvent();
                    }
                }
            }
            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "CompleteOrder";
        }
    }
}
