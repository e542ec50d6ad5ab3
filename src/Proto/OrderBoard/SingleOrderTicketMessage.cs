using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// An order waiting in the ticket queue, until a slot takes it.
    /// </summary>
    [ProtoContract]
    public class SingleOrderTicketMessage : ProtobufMessage
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public SingleOrderRewardMessage rewards;
        [ProtoMember(4)] public SingleOrderItemRequirementMessage[] itemRequirements;
    }
}
