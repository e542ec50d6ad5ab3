using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The platform's achievements.
    /// </summary>
    [ProtoContract]
    public class AppPlatformAchievementsMessage : ProtobufMessage
    {
    }
}
