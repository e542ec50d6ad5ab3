using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard.ChangeEvents
{
    /// <summary>
    /// The player took a cell off the board into the board's storage.
    /// </summary>
    [ProtoContract]
    public class StoreCellChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;

        public StoreCellChangeEventMessage()
        {
        }

        public StoreCellChangeEventMessage(ulong cellId)
        {
            this.cellId = cellId;
        }
    }
}
