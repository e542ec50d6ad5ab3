using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The expansions of the board.
    /// </summary>
    [ProtoContract]
    public class ExpansionDictionaryMessage : ProtobufMessage
    {
    }
}
