using System.Linq;
using Belsavel.Core;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// The player's order board slots, from the "OrderBoardSlotList" key.
    /// </summary>
    public class OrderSlotList : GameContextModel<OrderSlotListMessage, OrderSlotList>
    {
        /// <summary>
        /// The slots by slot id; empty, not null, before the data has arrived.
        /// </summary>
        public SingleOrderSlotMessage[] Slots
        {
            get { return Data == null ? new SingleOrderSlotMessage[0] : Data.slots; }
        }

        /// <summary>
        /// Appends the slot after the last one.
        /// </summary>
        public void AddSlot(SingleOrderSlotMessage slot)
        {
            if (Data != null)
            {
                Data.slots = Data.slots.Concat(new[] { slot }).ToArray();
            }
        }
    }
}
