/*
 * Holds a discard request for protobuf-net. The change event header sits at tag 1 and is always
 * written because it is required. itemId and amount follow at tags 2 and 3.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// Throws away an amount of an ingredient from storage.
    /// </summary>
    [ProtoContract]
    public class DiscardIngredientChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int itemId;
        [ProtoMember(3)] public int amount;

        /// <summary>
        /// Keeps a parameterless constructor, which protobuf-net uses by default to create
        /// instances when reading.
        /// </summary>
        public DiscardIngredientChangeEventMessage()
        {
        }

        public DiscardIngredientChangeEventMessage(int itemId, int amount)
        {
            this.itemId = itemId;
            this.amount = amount;
        }
    }
}
