using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.OrderBoard
{
    /// <summary>
    /// The number of order board slots from each level on.
    /// </summary>
    [ProtoContract]
    public class OrderSlotScheduleDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, int> data = new Dictionary<int, int>();
    }
}
