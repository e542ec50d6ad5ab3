using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The player's board: its cells by cell id, the expansions bought, and the items kept in the
    /// board's storage (item id -> count).
    /// </summary>
    [ProtoContract]
    public class BoardMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<ulong, CellMessage> cells = new Dictionary<ulong, CellMessage>();
        [ProtoMember(2, IsRequired = true)] public UserExpansionDictionaryMessage userExpansions = new UserExpansionDictionaryMessage();
        [ProtoMember(3)] public Dictionary<int, int> storedItems = new Dictionary<int, int>();
    }
}
