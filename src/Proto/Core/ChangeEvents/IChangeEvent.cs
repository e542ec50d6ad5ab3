namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// A change the client has made to the player's data, queued for the server. The header holds
    /// the event's time and version; the serialization key names the event's type.
    /// </summary>
    public interface IChangeEvent
    {
        ChangeEventMessage ChangeEventMessage { get; }

        string GetSerializationKey();
    }
}
