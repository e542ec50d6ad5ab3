using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Social
{
    /// <summary>
    /// The player's Facebook friends who play the game.
    /// </summary>
    [ProtoContract]
    public class FacebookFriendPlayingGameDictionaryMessage : ProtobufMessage
    {
    }
}
