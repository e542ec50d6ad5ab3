using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Market
{
    /// <summary>
    /// An entry of the shop's category slots. The game's slots are AppCategorySlotMessage.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(Belsavel.Game.AppCategorySlotMessage))]
    public class CategorySlotMessage : ProtobufMessage
    {
        [ProtoMember(1)] public BaseCategorySlotMessage BaseCategorySlot;
    }
}
