/*
 * Carries a grocer purchase as cell, item and quantity at tags 2 to 4, after the required change
 * event header. Callers fill these through the three-argument constructor.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// Buys a quantity of an ingredient from the grocer on a cell, for cash.
    /// </summary>
    [ProtoContract]
    public class PurchaseIngredientChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;
        [ProtoMember(3)] public int itemId;
        [ProtoMember(4)] public int quantity;

        /// <summary>
        /// Left empty for protobuf-net, which creates the instance this way and then sets the
        /// fields it reads.
        /// </summary>
        public PurchaseIngredientChangeEventMessage()
        {
        }

        public PurchaseIngredientChangeEventMessage(ulong cellId, int itemId, int quantity)
        {
            this.cellId = cellId;
            this.itemId = itemId;
            this.quantity = quantity;
        }
    }
}
