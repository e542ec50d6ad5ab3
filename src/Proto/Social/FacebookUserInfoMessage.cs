using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Social
{
    /// <summary>
    /// The player's Facebook account.
    /// </summary>
    [ProtoContract]
    public class FacebookUserInfoMessage : ProtobufMessage
    {
    }
}
