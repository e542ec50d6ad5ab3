using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests
{
    /// <summary>
    /// The quests, by quest id.
    /// </summary>
    [ProtoContract]
    public class QuestDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, QuestMessage> data = new Dictionary<int, QuestMessage>();
    }
}
