using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
    /// <summary>
    /// A step of a tutorial. craftInfo is set for the steps about a craft, cellId for those about a
    /// board cell; a dialog step advances by itself autoAdvanceTime seconds after it opens (0: never).
    /// </summary>
    [ProtoContract]
    public class TutorialActionMessage : ProtobufMessage
    {
        [ProtoMember(1)] public TutorialCraftInfoMessage craftInfo;
        [ProtoMember(2)] public ulong cellId;
        [ProtoMember(3)] public float autoAdvanceTime;
    }
}
