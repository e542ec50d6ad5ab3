using Belsavel.Core;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// The player's order board tickets, from the "OrderBoardTicketList" key.
    /// </summary>
    public class OrderTicketList : GameContextModel<OrderTicketListMessage, OrderTicketList>
    {
    }
}
