using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The data of the order board item: its guide and its locked texts.
    /// </summary>
    [ProtoContract]
    public class OrderBoardItemMessage : ProtobufMessage
    {
        [ProtoMember(1)] public string NpcThumbnail { get; set; }
        [ProtoMember(2)] public string LockedMessageHeader { get; set; }
        [ProtoMember(3)] public string LockedMessageDescription { get; set; }
        [ProtoMember(4)] public string GuideName { get; set; }
        [ProtoMember(5)] public string GuideJob { get; set; }
    }
}
