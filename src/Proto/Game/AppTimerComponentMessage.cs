using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The timer of a timed order set, in seconds as TimeUtils.Now: started at startTime, runs out at
    /// timeout, and the next set comes after cooldown.
    /// </summary>
    [ProtoContract]
    public class AppTimerComponentMessage : ProtobufMessage
    {
        [ProtoMember(1)] public long startTime;
        [ProtoMember(2)] public long timeout;
        [ProtoMember(3)] public long cooldown;
        [ProtoMember(4)] public bool started;
    }
}
