using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Interface will allow the use of a cellcontroller to initialize the reward prefab.
    /// </summary>
    public interface ITimedOrderSetRewardDataSource
    {
        // Returns the manager's image filename to present as reward to the user
        string GuideImageName { get; }

        // Attempts to add the reward to the users account
        void CollectReward();

        // Passes the Prefab Container for rewards to be populated
        void PresentRewardCells(GameObject rewardContainer);
    }
}
