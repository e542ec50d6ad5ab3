/*
 * Tracker for the timed order category: it names TimedOrderTrackData as its record type and turns
 * each record into six strings in the order of SchemaKeyArray.
 */
using Belsavel.Core;

using System;
using System.Collections.Generic;

namespace Belsavel.JalneLio
{
    public class TimedOrderTracker : S8LogTracker
    {
        public const string CAT_TIMED_ORDER = "com.belsavel.prod.timed_order";
        public const string FEATURENAME_STANDARD = "StandardTimedOrder";

        public override bool UseExtendedTrackId { get { return true; } }
        public override Type TrackDataClass
        {
            get { return typeof(TimedOrderTrackData); }
        }

        public override List<string> SchemaKeyArray
        {
            get {
                return new List<string>() {
                    "FeatureName",
                    "ChannelName",
                    "ViewName",
                    "Action",
                    "Id",
                    "OrderSetDifficulty"
                };
            }
        }

        /// <summary>
        /// Any other record type gives an empty list. Null strings become empty, except
        /// FeatureName, which falls back to StandardTimedOrder; for example a board tap record
        /// gives StandardTimedOrder, BoardTaps, TimedOrderCell, Click, its id and 0 for the unset
        /// difficulty.
        /// </summary>
        public override List<string> ConstructArrayWithTrackData(S8LogTrackData trackingData)
        {
            TimedOrderTrackData trackData = trackingData as TimedOrderTrackData;
            if (trackData == null)
                return new List<string>();

            return new List<string>() {
                trackData.FeatureName == null ? FEATURENAME_STANDARD : trackData.FeatureName,
                trackData.ChannelName == null ? string.Empty : trackData.ChannelName,
                trackData.ViewName == null ? string.Empty : trackData.ViewName,
                trackData.Action == null ? string.Empty : trackData.Action,
                trackData.Id.ToString(),
                trackData.OrderSetDifficulty.ToString()
            };
        }
    }
}
