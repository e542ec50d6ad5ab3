using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderEntityComponentSystem
{
    /// <summary>
    /// An item an order asks for: how many, and how many have been given.
    /// </summary>
    [ProtoContract]
    public class ItemRequirementMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int itemId;
        [ProtoMember(2)] public int requiredCount;
        [ProtoMember(3)] public int fulfilledCount;
    }
}
