using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests
{
    /// <summary>
    /// A task of a quest.
    /// </summary>
    [ProtoContract]
    public class QuestTaskMessage : ProtobufMessage
    {
    }
}
