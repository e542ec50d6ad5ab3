namespace Belsavel.Events
{
    /// <summary>
    /// Represents a Belsavel event that can be triggered and captured.
    /// </summary>
    public interface IEvent
    {
        /// <summary>
        /// Returns the event identifier used to identify the kind of event this is.
        /// </summary>
        /// <returns>The event identifier for this event.</returns>
        string GetEventIdentifier();
    }
}
