using System;
using System.Collections.Generic;

namespace Belsavel.JalneLio
{
    /// <summary>
    /// Tracker of social sign-on ("com.belsavel.prod.realid"). No code sends records of this
    /// category, so its records are plain S8LogTrackData and its rows carry only the track id.
    /// </summary>
    public class S8LogSocialSignOnTracker : S8LogTracker
    {
        public override Type TrackDataClass
        {
            get { return typeof(S8LogTrackData); }
        }

        public override List<string> SchemaKeyArray
        {
            get { return new List<string>(); }
        }

        public override List<string> ConstructArrayWithTrackData(S8LogTrackData trackData)
        {
            return new List<string>();
        }
    }
}
