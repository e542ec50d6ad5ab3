using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests
{
    /// <summary>
    /// The player's progress in the quests given to them, by quest id.
    /// </summary>
    [ProtoContract]
    public class SharedQuestProgressMapMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, QuestProgressMessage> data = new Dictionary<int, QuestProgressMessage>();
    }
}
