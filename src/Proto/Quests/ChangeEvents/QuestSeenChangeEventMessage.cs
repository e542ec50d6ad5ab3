/*
 * A serializable change event carrying only the id of the quest to mark seen, next to the shared
 * change event data.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests.ChangeEvents
{
    /// <summary>
    /// Marks the quest seen.
    /// </summary>
    [ProtoContract]
    public class QuestSeenChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int questId;

        /// <summary>
        /// protobuf-net creates the message through this constructor, then reads questId from the
        /// data.
        /// </summary>
        public QuestSeenChangeEventMessage()
        {
        }

        public QuestSeenChangeEventMessage(int questId)
        {
            this.questId = questId;
        }
    }
}
