using System;
using System.Collections.Generic;

namespace Belsavel.Rewards
{
    /// <summary>
    /// Makes the rewards that a descriptor describes.
    /// </summary>
    public class RewardFactoryManager
    {
        private static readonly RewardFactoryManager _factory = new RewardFactoryManager();

        public static RewardFactoryManager GetFactory()
        {
            return _factory;
        }

        public List<IReward> MakeRewardsWithDescriptor(IRewardDescriptor descriptor)
        {
            throw new NotImplementedException("rewards of orders and loot");
        }
    }
}
