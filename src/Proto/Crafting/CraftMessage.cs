using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting
{
    /// <summary>
    /// An entry of the craft dictionary. The game's crafts are AppCraftMessage.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(Belsavel.Game.AppCraftMessage))]
    public class CraftMessage : ProtobufMessage
    {
        [ProtoMember(1)] public BaseCraftMessage BaseCraft;
    }
}
