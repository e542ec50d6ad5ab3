/*
 * Tracking record for timed order events; its six properties match the schema keys of
 * TimedOrderTracker, which turns them into strings.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.JalneLio
{
    public class TimedOrderTrackData : S8LogTrackData
    {
        public TimedOrderTrackData()
            : base()
        { }

        public string FeatureName { get; set; }
        public string ChannelName { get; set; }
        public string ViewName { get; set; }
        public string Action { get; set; }
        public int Id { get; set; }
        public int OrderSetDifficulty { get; set; }
    }
}
