using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Social
{
    /// <summary>
    /// The player's Facebook friends who play the game, by account id.
    /// </summary>
    [ProtoContract]
    public class FacebookFriendPlayingGameDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<string, FacebookFriendPlayingGameMessage> data = new Dictionary<string, FacebookFriendPlayingGameMessage>();
    }
}
