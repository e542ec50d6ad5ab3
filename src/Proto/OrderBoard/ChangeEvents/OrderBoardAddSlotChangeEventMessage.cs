/*
 * A serializable change event naming one order board slot and the ticket that goes into it, next
 * to the shared change event data.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard.ChangeEvents
{
    /// <summary>
    /// Moves a ticket into an empty slot.
    /// </summary>
    [ProtoContract]
    public class OrderBoardAddSlotChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        /// <summary>
        /// The initializer runs before either constructor body, so a newly built event never has a
        /// null ChangeEventMessage.
        /// </summary>
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int slotId;
        [ProtoMember(3)] public string ticketId;

        public OrderBoardAddSlotChangeEventMessage()
        {
        }

        public OrderBoardAddSlotChangeEventMessage(int slotId, string ticketId)
        {
            this.slotId = slotId;
            this.ticketId = ticketId;
        }
    }
}
