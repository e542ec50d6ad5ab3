using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// The header every change event carries: when it happened (seconds, as TimeUtils.Now) and the
    /// version of the player's data it applies to.
    /// </summary>
    [ProtoContract]
    public class ChangeEventMessage : ProtobufMessage
    {
        [ProtoMember(1)] public long time;
        [ProtoMember(2)] public uint version;
    }
}
