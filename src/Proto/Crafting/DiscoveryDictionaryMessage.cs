using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting
{
    /// <summary>
    /// The recipe discoveries.
    /// </summary>
    [ProtoContract]
    public class DiscoveryDictionaryMessage : ProtobufMessage
    {
    }
}
