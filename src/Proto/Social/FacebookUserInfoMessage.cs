using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Social
{
    /// <summary>
    /// The player's Facebook account: whether the player has had the initial login bonus.
    /// </summary>
    [ProtoContract]
    public class FacebookUserInfoMessage : ProtobufMessage
    {
        [ProtoMember(1)] public bool receivedInitialLoginBonus;
    }
}
