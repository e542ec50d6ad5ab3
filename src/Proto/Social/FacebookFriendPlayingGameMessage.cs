using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Social
{
    /// <summary>
    /// A Facebook friend who plays the game: account id, name, level and picture link.
    /// </summary>
    [ProtoContract]
    public class FacebookFriendPlayingGameMessage : ProtobufMessage
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public int level;
        [ProtoMember(4)] public string picture;
    }
}
