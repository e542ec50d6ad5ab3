using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting
{
    /// <summary>
    /// All crafts by craft id.
    /// </summary>
    [ProtoContract]
    public class CraftDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, CraftMessage> data = new Dictionary<int, CraftMessage>();
    }
}
