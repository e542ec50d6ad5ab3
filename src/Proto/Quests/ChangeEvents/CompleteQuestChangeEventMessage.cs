using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests.ChangeEvents
{
    /// <summary>
    /// Completes the quest, whose tasks are done: its reward, and the next quest of its chain starts.
    /// </summary>
    [ProtoContract]
    public class CompleteQuestChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int questId;

        public CompleteQuestChangeEventMessage()
        {
        }

        public CompleteQuestChangeEventMessage(int questId)
        {
            this.questId = questId;
        }
    }
}
