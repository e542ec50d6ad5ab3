namespace Belsavel.JalneLio
{
    /// <summary>
    /// A record of a JalneLioTracker's category.
    /// </summary>
    public abstract class JalneLioTrackData : S8LogTrackData
    {
    }
}
