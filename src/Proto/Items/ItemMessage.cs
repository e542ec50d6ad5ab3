using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
    /// <summary>
    /// An entry of the item dictionary: the base and cell board data. The game's items are
    /// AppItemMessage, which adds the data of the game's item kinds and is the ICellBoardItemMessage.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(Belsavel.Game.AppItemMessage))]
    public class ItemMessage : ProtobufMessage, IItemMessage
    {
        [ProtoMember(1)] public BaseItemMessage BaseItem { get; set; }
        [ProtoMember(2)] public CellBoardItemMessage CellBoardItem { get; set; }
    }
}
