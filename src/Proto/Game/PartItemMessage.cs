using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The data of a construction part: the item that supplies it.
    /// </summary>
    [ProtoContract]
    public class PartItemMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int PartSourceItemId { get; set; }
    }
}
