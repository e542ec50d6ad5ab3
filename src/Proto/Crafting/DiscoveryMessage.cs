using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting
{
    /// <summary>
    /// How the player learns a craft: cost coins, then time seconds of learning.
    /// </summary>
    [ProtoContract]
    public class DiscoveryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int cost;
        [ProtoMember(2)] public int time;
    }
}
