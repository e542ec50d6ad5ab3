namespace Belsavel.Events
{
    /// <summary>
    /// Internal twin of IEvent's identifier method, visible only inside this assembly.
    /// </summary>
    internal interface IEventType
    {
        /// <summary>
        /// Returns the event identifier used to identify the kind of event this is.
        /// </summary>
        /// <returns>The event identifier for this event.</returns>
        string GetEventIdentifier();
    }
}
