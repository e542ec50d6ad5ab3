using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// An item and how many of it a value pack holds.
    /// </summary>
    [ProtoContract]
    public class ValuePackItemMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int itemId;
        [ProtoMember(2)] public int quantity;
    }
}
