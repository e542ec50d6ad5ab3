using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// When a special customer last left the player (seconds as TimeUtils.Now).
    /// </summary>
    [ProtoContract]
    public class UserLootCustomerMessage : ProtobufMessage
    {
        [ProtoMember(1)] public long LastLeaveTime;
    }
}
