using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// Repairs a constructable cell: its parts are consumed and its building timer starts.
    /// </summary>
    [ProtoContract]
    public class BuildConstructableChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;

        public BuildConstructableChangeEventMessage()
        {
        }

        public BuildConstructableChangeEventMessage(ulong cellId)
        {
            this.cellId = cellId;
        }
    }
}
