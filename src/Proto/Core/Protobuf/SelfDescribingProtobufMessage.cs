namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// A message that names its own type, so that the receiver of the bytes (the change-event
    /// queue, the server) knows which contract to read them with.
    /// </summary>
    public abstract class SelfDescribingProtobufMessage : ProtobufMessage
    {
        /// <summary>
        /// The class name, for example "OrderBoardAddSlotChangeEventMessage".
        /// </summary>
        public virtual string GetSerializationKey()
        {
            return GetType().Name;
        }
    }
}
