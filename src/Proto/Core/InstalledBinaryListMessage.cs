using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core
{
    /// <summary>
    /// The builds of the game that have been installed.
    /// </summary>
    [ProtoContract]
    public class InstalledBinaryListMessage : ProtobufMessage
    {
    }
}
