using Belsavel.Rewards;

namespace Belsavel.Loot
{
    /// <summary>
    /// One drop chosen from a loot entry: the reward it gives.
    /// </summary>
    public interface ILootDrop
    {
        IRewardDescriptor GetReward();

        int LootDropId { get; }
    }
}
