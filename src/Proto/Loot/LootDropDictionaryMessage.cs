using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Loot
{
    /// <summary>
    /// The loot drops.
    /// </summary>
    [ProtoContract]
    public class LootDropDictionaryMessage : ProtobufMessage
    {
    }
}
