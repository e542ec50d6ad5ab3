using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core
{
    /// <summary>
    /// What each level needs and gives.
    /// </summary>
    [ProtoContract]
    public class LevelScheduleMessage : ProtobufMessage
    {
    }
}
