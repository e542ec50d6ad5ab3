/*
 * Describes an item purchase by item id, reported with the fixed identifier "PurchaseItem".
 * GetSharedEvent lazily creates one instance under a lock and returns that same object to every
 * caller, so an ItemId set through it is seen by all holders.
 */
using Belsavel.Core;

namespace Belsavel.Events
{
    internal class PurchaseItemEvent : IItemMatchable, IEvent
    {
        private static PurchaseItemEvent _sharedEvent;
        private static object _lock = new object();

        public PurchaseItemEvent() { }

        public PurchaseItemEvent(int itemId) {
            ItemId = itemId;
        }

        #region IItemMatchable implementation
        public int ItemId { get; set; }
        #endregion

        public static PurchaseItemEvent GetSharedEvent ()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null) {
                        _sharedEvent = new PurchaseItemEvent ();
                    }
                }
            }

            return _sharedEvent;
        }
        public string GetEventIdentifier ()
        {
            return "PurchaseItem";
        }
    }
}
