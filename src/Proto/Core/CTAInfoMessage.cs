using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core
{
    /// <summary>
    /// The calls to action shown over the board.
    /// </summary>
    [ProtoContract]
    public class CTAInfoMessage : ProtobufMessage
    {
    }
}
