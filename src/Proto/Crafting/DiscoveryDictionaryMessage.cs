using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting
{
    /// <summary>
    /// The recipe discoveries, by the id of the craft each teaches; a craft without one is known
    /// from the start.
    /// </summary>
    [ProtoContract]
    public class DiscoveryDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, DiscoveryMessage> data = new Dictionary<int, DiscoveryMessage>();
    }
}
