using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core
{
    /// <summary>
    /// What each level needs and gives. levelExperience holds, for each level from 1 on, the
    /// experience at which the level begins.
    /// </summary>
    [ProtoContract]
    public class LevelScheduleMessage : ProtobufMessage
    {
        [ProtoMember(1)] public List<int> levelExperience = new List<int>();
    }
}
