/*
 * Pairs the gem cost with the index of one order in the set. Both are plain ints at tags 2 and 3,
 * beside the required header.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// Completes one order of the timed order set (by its index) for gems.
    /// </summary>
    [ProtoContract]
    public class TimedOrderCompleteOrderWithFavorChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int cost;
        [ProtoMember(3)] public int orderIndex;

        /// <summary>
        /// Kept for protobuf-net, which needs a parameterless constructor by default.
        /// </summary>
        public TimedOrderCompleteOrderWithFavorChangeEventMessage()
        {
        }

        public TimedOrderCompleteOrderWithFavorChangeEventMessage(int cost, int orderIndex)
        {
            this.cost = cost;
            this.orderIndex = orderIndex;
        }
    }
}
