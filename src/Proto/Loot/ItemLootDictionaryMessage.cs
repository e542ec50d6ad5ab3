using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Loot
{
    /// <summary>
    /// The loot of the items.
    /// </summary>
    [ProtoContract]
    public class ItemLootDictionaryMessage : ProtobufMessage
    {
    }
}
