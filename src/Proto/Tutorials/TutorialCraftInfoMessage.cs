using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
    /// <summary>
    /// The craft a tutorial step is about.
    /// </summary>
    [ProtoContract]
    public class TutorialCraftInfoMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int craftId;
    }
}
