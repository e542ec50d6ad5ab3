using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// An entry of the board's cells. The game's cells are AppCellMessage.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(Belsavel.Game.AppCellMessage))]
    public class CellMessage : ProtobufMessage
    {
        [ProtoMember(1)] public BaseCellMessage BaseCell;
    }
}
