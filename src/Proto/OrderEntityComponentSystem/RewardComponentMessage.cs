using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderEntityComponentSystem
{
    /// <summary>
    /// The loot entry whose drops reward an order set.
    /// </summary>
    [ProtoContract]
    public class RewardComponentMessage : ProtobufMessage
    {
        [ProtoMember(1)] public string lootEntryKey;
    }
}
