using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Rewards;

namespace Belsavel.Game.Mastery
{
    /// <summary>
    /// What a mastery level gives: a percent more income from the craft's servings and a percent
    /// less cooking time, each a reward when above 0.
    /// </summary>
    [ProtoContract]
    public class ItemMasteryRewardDescriptor : ProtobufMessage
    {
        [ProtoMember(1)] public float incomePercent;
        [ProtoMember(2)] public float maturityPercent;

        public List<IReward> GetRewards()
        {
            var rewards = new List<IReward>();
            if (incomePercent > 0f)
            {
                rewards.Add(new RecurringIncomeReward(new IntPercent(incomePercent)));
            }
            if (maturityPercent > 0f)
            {
                rewards.Add(new RecurringMaturityReward(new IntPercent(maturityPercent)));
            }
            return rewards;
        }
    }
}
