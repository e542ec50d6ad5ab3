using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
    /// <summary>
    /// Where the game context content is served from.
    /// </summary>
    [ProtoContract]
    public class GameContextMessage : ProtobufMessage
    {
    }
}
