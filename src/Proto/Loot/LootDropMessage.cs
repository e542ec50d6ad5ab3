using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Rewards;

namespace Belsavel.Loot
{
    /// <summary>
    /// One drop of a loot entry: its id, its weight against the entry's other drops, and its reward.
    /// </summary>
    [ProtoContract]
    public class LootDropMessage : ProtobufMessage, ILootDrop
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int weight;
        [ProtoMember(3)] public RewardMessage reward = new RewardMessage();

        public IRewardDescriptor GetReward()
        {
            return reward;
        }

        public int LootDropId
        {
            get { return id; }
        }
    }
}
