using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests
{
    /// <summary>
    /// A task of a quest: its type (AppQuestTaskType), how many it counts to, its text and the
    /// quest action its go button performs (empty: none).
    /// </summary>
    [ProtoContract]
    public class QuestTaskMessage : ProtobufMessage
    {
        [ProtoMember(1)] public string type;
        [ProtoMember(2)] public int goal;
        [ProtoMember(3)] public string description;
        [ProtoMember(4)] public string action;
    }
}
