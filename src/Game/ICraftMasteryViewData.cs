/*
 * Supplies a mastery view: item name and thumbnail, current and next level icons, level, progress
 * and next threshold, and rewards as four string arrays, with amounts given as text.
 */
namespace Belsavel.Game
{
    public interface ICraftMasteryViewData
    {
        string ItemName { get;  }
        string ItemThumbnail { get; }
        string MasteryCurrentLevelIcon { get; }
        string MasteryNextLevelIcon { get; }
        int MasteryCurrentLevel { get; }
        int MasteryCurrentProgress { get; }
        int MasteryNextThreshold { get; }
        string[] MasteryRewardNames { get; }
        string[] MasteryRewardImages { get; }
        string[] MasteryRewardAmounts { get; }
        string[] MasteryRewardDescriptions { get; }
    }
}
