using UnityEngine;

namespace Belsavel.JalneLio
{
    /// <summary>
    /// One tracking record. S8Logger.GetTrackDataWithCategory creates it bound to its category's
    /// tracker; the caller fills its properties and calls Send.
    /// </summary>
    public class S8LogTrackData
    {
        private S8Logger _logger;
        private S8LogTracker _tracker;
        private string _category;

        internal void Bind(S8Logger logger, S8LogTracker tracker, string category)
        {
            _logger = logger;
            _tracker = tracker;
            _category = category;
        }

        /// <summary>
        /// Hands the record to its tracker, which turns it into a row that the logger writes.
        /// A record that was not obtained from S8Logger has nowhere to go and is dropped.
        /// </summary>
        public void Send()
        {
            if (_tracker == null)
            {
                Debug.LogWarning("S8Log: " + GetType().Name + " was not obtained from S8Logger; not sent");
                return;
            }
            _logger.WriteRow(_category, _tracker, _tracker.ConstructArrayWithTrackData(this));
        }
    }
}
