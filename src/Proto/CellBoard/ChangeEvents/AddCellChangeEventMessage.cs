using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard.ChangeEvents
{
    /// <summary>
    /// The player placed a new cell of the item on the board square x, y with the orientation: one
    /// taken from the board's storage (fromStorage), else bought at the item's price.
    /// </summary>
    [ProtoContract]
    public class AddCellChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;
        [ProtoMember(3)] public int itemId;
        [ProtoMember(4)] public int x;
        [ProtoMember(5)] public int y;
        [ProtoMember(6)] public int orientation;
        [ProtoMember(7)] public bool fromStorage;

        public AddCellChangeEventMessage()
        {
        }

        public AddCellChangeEventMessage(ulong cellId, int itemId, int x, int y, int orientation, bool fromStorage)
        {
            this.cellId = cellId;
            this.itemId = itemId;
            this.x = x;
            this.y = y;
            this.orientation = orientation;
            this.fromStorage = fromStorage;
        }
    }
}
