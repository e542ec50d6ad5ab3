using Belsavel.Core;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// The player's order board slots, from the "OrderBoardSlotList" key.
    /// </summary>
    public class OrderSlotList : GameContextModel<OrderSlotListMessage, OrderSlotList>
    {
    }
}
