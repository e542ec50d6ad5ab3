using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.PerformanceTracking
{
    /// <summary>
    /// Times named stretches of the run (such as BAKERY_STARTUP) on the real-time clock and logs
    /// each one's length when it ends.
    /// </summary>
    public class PerformanceTracker
    {
        private static readonly PerformanceTracker _perfTracker = new PerformanceTracker();

        private readonly Dictionary<string, float> _startTimes = new Dictionary<string, float>();

        public static PerformanceTracker PerfTracker
        {
            get { return _perfTracker; }
        }

        /// <summary>
        /// Starts timing the key; a key already being timed starts over.
        /// </summary>
        public void StartTrackingKey(string key)
        {
            _startTimes[key] = Time.realtimeSinceStartup;
        }

        public void EndTrackingKey(string key)
        {
            float startTime;
            if (!_startTimes.TryGetValue(key, out startTime))
            {
                Debug.LogWarning("PerformanceTracker: " + key + " was not started");
                return;
            }
            _startTimes.Remove(key);
            Debug.Log(string.Format("PerformanceTracker: {0} took {1:0.000}s", key, Time.realtimeSinceStartup - startTime));
        }
    }
}
