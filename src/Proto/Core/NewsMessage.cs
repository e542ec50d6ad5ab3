using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core
{
    /// <summary>
    /// The news shown to the player.
    /// </summary>
    [ProtoContract]
    public class NewsMessage : ProtobufMessage
    {
    }
}
