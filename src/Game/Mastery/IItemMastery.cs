/*
 * Two internal interfaces: one gives a mastery threshold and reward info, the other a user's
 * settable mastery level and progress.
 */
namespace Belsavel.Game.Mastery
{
    internal interface IItemMastery
    {
        int MasteryThreshold { get; }
        ItemMasteryRewardDescriptor RewardInfo { get; }
    }

    internal interface IUserItemMastery
    {
        int MasteryLevel { get; set; }
        int MasteryProgress { get; set; }
    }
}
