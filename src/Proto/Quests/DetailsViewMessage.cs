using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests
{
    /// <summary>
    /// The text and the guide image of a quest's details.
    /// </summary>
    [ProtoContract]
    public class DetailsViewMessage : ProtobufMessage
    {
        [ProtoMember(1)] public string text;
        [ProtoMember(2)] public string image;
    }
}
