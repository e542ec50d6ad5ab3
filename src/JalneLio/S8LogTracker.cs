using System;
using System.Collections.Generic;

namespace Belsavel.JalneLio
{
    /// <summary>
    /// Turns the track data of one category into a row of values, one per schema key. Registered
    /// with S8Logger under its category.
    /// </summary>
    public abstract class S8LogTracker
    {
        /// <summary>
        /// When true the row's track id also names the logging session, not only the row number.
        /// </summary>
        public virtual bool UseExtendedTrackId { get { return false; } }

        /// <summary>
        /// The S8LogTrackData type that S8Logger creates for this tracker's category.
        /// </summary>
        public abstract Type TrackDataClass { get; }

        public abstract List<string> SchemaKeyArray { get; }

        public abstract List<string> ConstructArrayWithTrackData(S8LogTrackData trackData);
    }
}
