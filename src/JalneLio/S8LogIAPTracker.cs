/*
 * Turns an in-app purchase record into a row of twelve strings whose positions match
 * SchemaKeyArray. WriteRow refuses a row whose length differs from the key count, so a new field
 * needs both a key and a value at the same position. Null strings become empty, ints are written
 * in decimal and the flag as "true" or "false".
 */
using System;
using System.Collections.Generic;

namespace Belsavel.JalneLio
{
    /// <summary>
    /// Tracker of the in-app purchase funnel ("com.belsavel.prod.iapv2").
    /// </summary>
    public class S8LogIAPTracker : S8LogTracker
    {
        /// <summary>
        /// GetTrackDataWithCategory creates records of this type, so callers must ask for
        /// S8LogIAPTrackData or a base type of it.
        /// </summary>
        public override Type TrackDataClass
        {
            get { return typeof(S8LogIAPTrackData); }
        }

        public override List<string> SchemaKeyArray
        {
            get {
                // A new list on each read. Its order is the order of the values built below.
                return new List<string>() {
                    "Channel",
                    "ViewName",
                    "ViewDetail",
                    "Action",
                    "PackageName",
                    "PackagesSurfaced",
                    "CurrencyCost",
                    "TargetItemId",
                    "Status",
                    "ErrorInfo",
                    "Revenue",
                    "IsFunnelStart"
                };
            }
        }

        public override List<string> ConstructArrayWithTrackData(S8LogTrackData trackingData)
        {
            S8LogIAPTrackData trackData = trackingData as S8LogIAPTrackData;
            // WriteRow refuses this empty row, logging 0 values for 12 keys.
            if (trackData == null)
                return new List<string>();

            // The surfaced packages are one value, separated by commas.
            return new List<string>() {
                trackData.Channel ?? string.Empty,
                trackData.ViewName ?? string.Empty,
                trackData.ViewDetail ?? string.Empty,
                trackData.Action ?? string.Empty,
                trackData.PackageName ?? string.Empty,
                trackData.PackagesSurfaced == null ? string.Empty : string.Join(",", trackData.PackagesSurfaced),
                trackData.CurrencyCost.ToString(),
                trackData.TargetItemId.ToString(),
                trackData.Status ?? string.Empty,
                trackData.ErrorInfo ?? string.Empty,
                trackData.Revenue ?? string.Empty,
                trackData.IsFunnelStart ? "true" : "false"
            };
        }
    }
}
