using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Loot
{
    /// <summary>
    /// The loot of the items: the loot entry key (of the "LootDrop" data) that an item drops, by item id.
    /// </summary>
    [ProtoContract]
    public class ItemLootDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, string> data = new Dictionary<int, string>();
    }
}
