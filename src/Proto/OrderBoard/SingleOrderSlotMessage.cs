using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// An order standing in a slot of the order board. It can be delivered from readyTime on
    /// (seconds as TimeUtils.Now); before that the slot cools down from startTime.
    /// </summary>
    [ProtoContract]
    public class SingleOrderSlotMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public long startTime;
        [ProtoMember(4)] public long readyTime;
        [ProtoMember(5)] public SingleOrderRewardMessage rewards;
        [ProtoMember(6)] public SingleOrderItemRequirementMessage[] ticketInfos;
    }
}
