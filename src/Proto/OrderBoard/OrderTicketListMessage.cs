using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// The player's queue of order tickets, first in line first; the server refills it when fewer
    /// than minTickets remain.
    /// </summary>
    [ProtoContract]
    public class OrderTicketListMessage : ProtobufMessage
    {
        [ProtoMember(1)] public List<SingleOrderTicketMessage> tickets = new List<SingleOrderTicketMessage>();
        [ProtoMember(2)] public int minTickets;
    }
}
