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
    }
}
