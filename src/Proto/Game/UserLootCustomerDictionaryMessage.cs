using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's records of the special customers, by item id.
    /// </summary>
    [ProtoContract]
    public class UserLootCustomerDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, UserLootCustomerMessage> data = new Dictionary<int, UserLootCustomerMessage>();
    }
}
