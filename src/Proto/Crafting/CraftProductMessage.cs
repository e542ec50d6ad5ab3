using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting
{
    /// <summary>
    /// What a craft makes: the item, how many servings, and the experience and coins they earn.
    /// </summary>
    [ProtoContract]
    public class CraftProductMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int itemId;
        [ProtoMember(2)] public int quantity;
        [ProtoMember(3)] public int xp;
        [ProtoMember(4)] public int coins;
    }
}
