using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The data of a grocer item: the shop, its stock and the guide that runs it.
    /// </summary>
    [ProtoContract]
    public class GrocerItemMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int GrocerType { get; set; }
        [ProtoMember(2)] public int MaxStock { get; set; }
        [ProtoMember(3)] public int DisplayOrder { get; set; }
        [ProtoMember(4)] public string HeaderThumbnail { get; set; }
        [ProtoMember(5)] public string GuideName { get; set; }
        [ProtoMember(6)] public string GuideJob { get; set; }
        [ProtoMember(7)] public string LockedMessageHeader { get; set; }
        [ProtoMember(8)] public string LockedMessageDescription { get; set; }
        [ProtoMember(9)] public int MinExpansionCount { get; set; }
        [ProtoMember(10)] public string NpcThumbnail { get; set; }
    }
}
