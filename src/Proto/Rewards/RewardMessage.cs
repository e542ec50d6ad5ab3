using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Rewards
{
    /// <summary>
    /// What a loot drop gives: coins, experience, gems (favor) and a quantity of an item.
    /// </summary>
    [ProtoContract]
    public class RewardMessage : ProtobufMessage, IRewardDescriptor
    {
        [ProtoMember(1)] public int Cash { get; set; }
        [ProtoMember(2)] public int Experience { get; set; }
        [ProtoMember(3)] public int FavorPoints { get; set; }
        [ProtoMember(4)] public int ItemId { get; set; }
        [ProtoMember(5)] public int ItemQuantity { get; set; }
    }
}
