/*
 * Carries only the gem cost at tag 2 with the required change event header. Unlike the
 * single-order event, it names no order index, because it covers the whole set.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// Completes what is missing of the timed order set for gems.
    /// </summary>
    [ProtoContract]
    public class TimedOrderCompleteOrdersetWithFavorChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int cost;

        /// <summary>
        /// Used when the message is read back.
        /// </summary>
        public TimedOrderCompleteOrdersetWithFavorChangeEventMessage()
        {
        }

        public TimedOrderCompleteOrdersetWithFavorChangeEventMessage(int cost)
        {
            this.cost = cost;
        }
    }
}
