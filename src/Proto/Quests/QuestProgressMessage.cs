using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests
{
    /// <summary>
    /// The player's progress in one quest: when it started, whether they have seen it, whether it
    /// is complete, and the count of each of its tasks.
    /// </summary>
    [ProtoContract]
    public class QuestProgressMessage : ProtobufMessage
    {
        [ProtoMember(1)] public long startTime;
        [ProtoMember(2)] public bool seen;
        [ProtoMember(3)] public bool completed;
        [ProtoMember(4)] public List<int> taskProgress = new List<int>();
    }
}
