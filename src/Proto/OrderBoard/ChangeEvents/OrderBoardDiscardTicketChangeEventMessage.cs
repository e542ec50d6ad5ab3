using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard.ChangeEvents
{
    /// <summary>
    /// Throws away the order in a slot; ticketId is the ticket that moves into it.
    /// </summary>
    [ProtoContract]
    public class OrderBoardDiscardTicketChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int slotId;
        [ProtoMember(3)] public string ticketId;

        public OrderBoardDiscardTicketChangeEventMessage()
        {
        }

        public OrderBoardDiscardTicketChangeEventMessage(int slotId, string ticketId)
        {
            this.slotId = slotId;
            this.ticketId = ticketId;
        }
    }
}
