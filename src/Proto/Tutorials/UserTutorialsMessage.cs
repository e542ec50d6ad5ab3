using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
    /// <summary>
    /// The player's tutorials: the ids of those completed.
    /// </summary>
    [ProtoContract]
    public class UserTutorialsMessage : ProtobufMessage
    {
        [ProtoMember(1)] public List<int> completedTutorialIds = new List<int>();
    }
}
