using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The player's expansions by expansion id.
    /// </summary>
    [ProtoContract]
    public class UserExpansionDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, UserExpansionMessage> data = new Dictionary<int, UserExpansionMessage>();
    }
}
