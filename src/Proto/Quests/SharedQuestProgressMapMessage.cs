using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests
{
    /// <summary>
    /// The player's progress in the quests.
    /// </summary>
    [ProtoContract]
    public class SharedQuestProgressMapMessage : ProtobufMessage
    {
    }
}
