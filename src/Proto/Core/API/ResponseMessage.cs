using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
    /// <summary>
    /// The server's answer to an API request, handed to the request's observer.
    /// </summary>
    [ProtoContract]
    public class ResponseMessage : ProtobufMessage
    {
    }
}
