using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Loot
{
    /// <summary>
    /// The drops a loot entry picks from.
    /// </summary>
    [ProtoContract]
    public class LootEntryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public List<LootDropMessage> drops = new List<LootDropMessage>();
    }
}
