using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// The player tapped a cell whose building has finished; the cell stops waiting for the tap.
    /// </summary>
    [ProtoContract]
    public class TapOnConstructedCellChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;
        [ProtoMember(3)] public int itemId;

        public TapOnConstructedCellChangeEventMessage()
        {
        }

        public TapOnConstructedCellChangeEventMessage(ulong cellId, int itemId)
        {
            this.cellId = cellId;
            this.itemId = itemId;
        }
    }
}
