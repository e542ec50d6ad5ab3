using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// How a special customer arrives: its chance grows from arrivalProbabilityMin to
    /// arrivalProbabilityMax as the time since it last left goes from intervalMin to intervalMax seconds.
    /// </summary>
    [ProtoContract]
    public class NpcSpawnIntervalMessage : ProtobufMessage
    {
        [ProtoMember(1)] public long intervalMin;
        [ProtoMember(2)] public long intervalMax;
        [ProtoMember(3)] public int arrivalProbabilityMin;
        [ProtoMember(4)] public int arrivalProbabilityMax;
    }
}
