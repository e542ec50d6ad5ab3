/*
 * A serializable change event naming an order board slot and the gem price paid to end its
 * cooldown, next to the shared change event data.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard.ChangeEvents
{
    /// <summary>
    /// Ends the cooldown of a slot at once for gems.
    /// </summary>
    [ProtoContract]
    public class SpeedUpOrderBoardCooldownChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int slotId;
        [ProtoMember(3)] public int cost;

        /// <summary>
        /// protobuf-net creates the message through this parameterless constructor, then reads
        /// slotId and cost from the data.
        /// </summary>
        public SpeedUpOrderBoardCooldownChangeEventMessage()
        {
        }

        public SpeedUpOrderBoardCooldownChangeEventMessage(int slotId, int cost)
        {
            this.slotId = slotId;
            this.cost = cost;
        }
    }
}
