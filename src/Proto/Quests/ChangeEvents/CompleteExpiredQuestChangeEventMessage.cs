using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests.ChangeEvents
{
    /// <summary>
    /// Closes an expired quest; bought, its last chance is paid in gems for its reward.
    /// </summary>
    [ProtoContract]
    public class CompleteExpiredQuestChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int questId;
        [ProtoMember(3)] public bool bought;

        public CompleteExpiredQuestChangeEventMessage()
        {
        }

        public CompleteExpiredQuestChangeEventMessage(int questId, bool bought)
        {
            this.questId = questId;
            this.bought = bought;
        }
    }
}
