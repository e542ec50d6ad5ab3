/*
 * Describes a discovery being learned, identified by DiscoveryId and reported as
 * "LearnedDiscovery". GetSharedEvent returns one lazily created instance shared by every caller;
 * it is built with the parameterless constructor, so its DiscoveryId starts at 0.
 */
using Belsavel.Core;

namespace Belsavel.Events
{
    internal class DiscoveryEvent : IItemMatchable, IEvent
    {
        private static DiscoveryEvent _sharedEvent;
        private static object _lock = new object();
    
        public DiscoveryEvent() {}
    
        public DiscoveryEvent(int discoveryId) {
            DiscoveryId = discoveryId;
        }

        #region IItemMatchable implementation
        /// <summary>
        /// ItemId has no setter of its own and mirrors DiscoveryId, so matching by item id uses
        /// whatever DiscoveryId currently holds.
        /// </summary>
        public int ItemId { 
            get {
                return DiscoveryId;
            }
        }
        #endregion
    
        public int DiscoveryId { get; set; }
    
        public static DiscoveryEvent GetSharedEvent ()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null) {
                        _sharedEvent = new DiscoveryEvent ();
                    }
                }
            }

            return _sharedEvent;
        }
    
        public string GetEventIdentifier ()
        {
            return "LearnedDiscovery";
        }
    }
}
