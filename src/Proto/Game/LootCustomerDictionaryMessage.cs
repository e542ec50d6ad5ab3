using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The special customers, by item id.
    /// </summary>
    [ProtoContract]
    public class LootCustomerDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, LootCustomerMessage> data = new Dictionary<int, LootCustomerMessage>();
    }
}
