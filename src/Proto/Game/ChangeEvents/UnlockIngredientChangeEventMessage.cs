using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// Unlocks an ingredient of the grocer on a cell, paying its unlock costs.
    /// </summary>
    [ProtoContract]
    public class UnlockIngredientChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;
        [ProtoMember(3)] public int itemId;

        public UnlockIngredientChangeEventMessage()
        {
        }

        public UnlockIngredientChangeEventMessage(ulong cellId, int itemId)
        {
            this.cellId = cellId;
            this.itemId = itemId;
        }
    }
}
