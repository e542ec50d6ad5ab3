using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.Initialization
{
    /// <summary>
    /// The prefabs to load before the game starts.
    /// </summary>
    [ProtoContract]
    public class PrefabPreloadMapMessage : ProtobufMessage
    {
    }
}
