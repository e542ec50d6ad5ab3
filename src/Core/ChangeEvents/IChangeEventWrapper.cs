namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// Defines an interface for a wrapper change event. This change event is wrapping another event that
    /// will be used as the actual change event message in the change queue.
    /// </summary>
    /// <typeparam name="T">The type of change event being wrapped within this change event.</typeparam>
    public interface IChangeEventWrapper<T>: IChangeEvent, ISerializableByteArray where T: IChangeEvent
    {
        /// <summary>
        /// Sets the change event wrapped within this change event. This is intended to be called after the
        /// change event has been deserialized with limited information, allowing the creator of the
        /// change event to set the remainder of the change event information after deserialization.
        /// </summary>
        /// <param name="changeEvent">The change event to be wrapped within this change event. This change
        /// event should not be simultaneously executed or very recently executed, and should only
        /// be used for this change event wrapper.</param>
        void SetChangeEvent(T changeEvent);
    }
}
