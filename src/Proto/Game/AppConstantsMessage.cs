using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The game's constants.
    /// </summary>
    [ProtoContract]
    public class AppConstantsMessage : ProtobufMessage
    {
        [ProtoMember(1)] public string NotificationHeader { get; set; }
        [ProtoMember(2)] public int FTUETutorialId { get; set; }
        [ProtoMember(3)] public float MinCameraZoom { get; set; }
        [ProtoMember(4)] public float MaxCameraZoom { get; set; }
    }
}
