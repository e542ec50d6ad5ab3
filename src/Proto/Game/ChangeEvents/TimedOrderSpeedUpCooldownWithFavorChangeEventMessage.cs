/*
 * Holds just the cost at tag 2 beside the required header. It has the same shape as the gem
 * completion event for the whole set and is filled through the one-argument constructor.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// Ends the timed order set's cooldown at once for gems.
    /// </summary>
    [ProtoContract]
    public class TimedOrderSpeedUpCooldownWithFavorChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int cost;

        /// <summary>
        /// Needed for protobuf-net deserialization.
        /// </summary>
        public TimedOrderSpeedUpCooldownWithFavorChangeEventMessage()
        {
        }

        public TimedOrderSpeedUpCooldownWithFavorChangeEventMessage(int cost)
        {
            this.cost = cost;
        }
    }
}
