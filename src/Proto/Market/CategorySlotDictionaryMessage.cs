using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Market
{
    /// <summary>
    /// The shop's category slots by slot index.
    /// </summary>
    [ProtoContract]
    public class CategorySlotDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, CategorySlotMessage> data = new Dictionary<int, CategorySlotMessage>();
    }
}
