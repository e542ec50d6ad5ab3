using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests
{
    /// <summary>
    /// The text and the guide image shown when a quest expires.
    /// </summary>
    [ProtoContract]
    public class ExpirationViewMessage : ProtobufMessage
    {
        [ProtoMember(1)] public string image;
        [ProtoMember(2)] public string text;
    }
}
