using System.Collections.Generic;
using Belsavel.Core;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// The player's order board tickets, from the "OrderBoardTicketList" key: a queue whose top is the
    /// next ticket a slot takes.
    /// </summary>
    public class OrderTicketList : GameContextModel<OrderTicketListMessage, OrderTicketList>
    {
        /// <summary>
        /// The queued tickets, top first; empty before the data has arrived.
        /// </summary>
        public List<SingleOrderTicketMessage> GetTickets()
        {
            return Data == null ? new List<SingleOrderTicketMessage>() : Data.tickets;
        }

        /// <summary>
        /// The id of the top ticket; null when the queue is empty.
        /// </summary>
        public string PeekTopTicket()
        {
            return HasTickets() ? Data.tickets[0].id : null;
        }

        public void PopTopTicket()
        {
            if (HasTickets())
            {
                Data.tickets.RemoveAt(0);
            }
        }

        public bool HasTickets()
        {
            return GetTickets().Count > 0;
        }

        /// <summary>
        /// Below this many queued tickets the board asks the server for more.
        /// </summary>
        public int MinTickets
        {
            get { return Data == null ? 0 : Data.minTickets; }
        }
    }
}
