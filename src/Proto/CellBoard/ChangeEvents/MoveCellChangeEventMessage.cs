using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard.ChangeEvents
{
    /// <summary>
    /// The player moved or turned a cell: it now stands on the board square x, y with the orientation.
    /// </summary>
    [ProtoContract]
    public class MoveCellChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;
        [ProtoMember(3)] public int x;
        [ProtoMember(4)] public int y;
        [ProtoMember(5)] public int orientation;

        public MoveCellChangeEventMessage()
        {
        }

        public MoveCellChangeEventMessage(ulong cellId, int x, int y, int orientation)
        {
            this.cellId = cellId;
            this.x = x;
            this.y = y;
            this.orientation = orientation;
        }
    }
}
