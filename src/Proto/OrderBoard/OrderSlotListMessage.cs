using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// The player's order board slots, by slot id.
    /// </summary>
    [ProtoContract]
    public class OrderSlotListMessage : ProtobufMessage
    {
        [ProtoMember(1)] public SingleOrderSlotMessage[] slots = new SingleOrderSlotMessage[0];
    }
}
