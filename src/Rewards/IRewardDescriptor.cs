namespace Belsavel.Rewards
{
    /// <summary>
    /// Describes what a reward gives (such as an order's or a loot drop's); RewardFactoryManager's
    /// factory makes the rewards from it.
    /// </summary>
    public interface IRewardDescriptor
    {
        int Cash { get; }

        int Experience { get; }

        /// <summary>
        /// Gems.
        /// </summary>
        int FavorPoints { get; }

        int ItemId { get; }

        int ItemQuantity { get; }
    }
}
