/*
 * Carries the number of social points spent in the public SocialPointsSpent field and reports the
 * fixed identifier "UseSocialPoints". Unlike the other event types, it does not implement
 * IItemMatchable. GetSharedEvent returns one lazily created, shared instance whose
 * SocialPointsSpent starts at 0.
 */
using Belsavel.Core;

namespace Belsavel.Events
{
    internal class UseSocialPointsEvent : IEvent
    {
        private static UseSocialPointsEvent _sharedEvent;
        public int SocialPointsSpent = 0;
    
        public UseSocialPointsEvent () {}
    
        public UseSocialPointsEvent (int delta) {
            SocialPointsSpent = delta;
        }
    
        private static object _lock = new object();
    
        public static UseSocialPointsEvent GetSharedEvent ()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null) {
                        _sharedEvent = new UseSocialPointsEvent ();
                    }
                }
            }
            return _sharedEvent;
        }
        public string GetEventIdentifier ()
        {
            return "UseSocialPoints";
        }
    }
}
