using System.Collections.Generic;

namespace Belsavel.JalneLio
{
    /// <summary>
    /// A tracker whose records are JalneLioTrackData. S8Logger's call with the base record type
    /// reaches the subclass's JalneLioTrackData override.
    /// </summary>
    public abstract class JalneLioTracker : S8LogTracker
    {
        public sealed override List<string> ConstructArrayWithTrackData(S8LogTrackData trackData)
        {
            // Any other record type produces an empty row, which S8Logger refuses.
            JalneLioTrackData data = trackData as JalneLioTrackData;
            if (data == null)
                return new List<string>();
            return ConstructArrayWithTrackData(data);
        }

        public abstract List<string> ConstructArrayWithTrackData(JalneLioTrackData trackData);
    }
}
