using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// An expansion of the board that the player has bought.
    /// </summary>
    [ProtoContract]
    public class UserExpansionMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int expansionId;
    }
}
