using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.Mastery
{
    /// <summary>
    /// A mastery level of a craft: reached at threshold cooks of it, giving rewardInfo.
    /// </summary>
    [ProtoContract]
    public class ItemMasteryMessage : ProtobufMessage, IItemMastery
    {
        [ProtoMember(1)] public int threshold;
        [ProtoMember(2)] public ItemMasteryRewardDescriptor rewardInfo;

        public int MasteryThreshold
        {
            get { return threshold; }
        }

        public ItemMasteryRewardDescriptor RewardInfo
        {
            get { return rewardInfo; }
        }
    }
}
