/*
 * Identifies the harvested cell only by cellId at tag 2. The required header at tag 1 is always
 * written and starts as a fresh ChangeEventMessage.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// Collects the finished ingredient on a cell.
    /// </summary>
    [ProtoContract]
    public class HarvestIngredientCraftChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;
    }
}
