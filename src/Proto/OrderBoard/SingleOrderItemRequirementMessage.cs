using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// An item an order asks for: how many, and how many have been given.
    /// </summary>
    [ProtoContract]
    public class SingleOrderItemRequirementMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int itemId;
        [ProtoMember(2)] public int requiredCount;
        [ProtoMember(3)] public int fulfilledCount;
    }
}
