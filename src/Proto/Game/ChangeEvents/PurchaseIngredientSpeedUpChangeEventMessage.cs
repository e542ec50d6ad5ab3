/*
 * Shaped like the purchase event but with gemCost in place of a quantity, so the price travels in
 * the message alongside cellId and itemId at tags 2 to 4.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// Restocks an ingredient of the grocer on a cell at once, for gems.
    /// </summary>
    [ProtoContract]
    public class PurchaseIngredientSpeedUpChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;
        [ProtoMember(3)] public int itemId;
        [ProtoMember(4)] public int gemCost;

        /// <summary>
        /// Parameterless constructor for deserialization; the three-argument one below sets the
        /// fields in tag order.
        /// </summary>
        public PurchaseIngredientSpeedUpChangeEventMessage()
        {
        }

        public PurchaseIngredientSpeedUpChangeEventMessage(ulong cellId, int itemId, int gemCost)
        {
            this.cellId = cellId;
            this.itemId = itemId;
            this.gemCost = gemCost;
        }
    }
}
