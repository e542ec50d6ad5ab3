using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
    /// <summary>
    /// A step of a tutorial. craftInfo is set for the steps about a craft.
    /// </summary>
    [ProtoContract]
    public class TutorialActionMessage : ProtobufMessage
    {
        [ProtoMember(1)] public TutorialCraftInfoMessage craftInfo;
    }
}
