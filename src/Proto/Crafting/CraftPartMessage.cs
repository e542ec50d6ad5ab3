using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting
{
    /// <summary>
    /// An item and how many of it a craft or a construction needs.
    /// </summary>
    [ProtoContract]
    public class CraftPartMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int itemId;
        [ProtoMember(2)] public int quantity;
    }
}
