using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard.ChangeEvents
{
    /// <summary>
    /// The player sold a cell: it leaves the board and its item's selling price is paid in coins.
    /// </summary>
    [ProtoContract]
    public class SellCellChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;

        public SellCellChangeEventMessage()
        {
        }

        public SellCellChangeEventMessage(ulong cellId)
        {
            this.cellId = cellId;
        }
    }
}
