using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
    /// <summary>
    /// All items by item id.
    /// </summary>
    [ProtoContract]
    public class ItemDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, ItemMessage> data = new Dictionary<int, ItemMessage>();
    }
}
