/*
 * Derives the displayed mastery level, icons, next threshold and reward lists from the craft's
 * mastery levels and the progress passed to the constructor. Every figure is computed again on
 * each read.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.Rewards;

namespace Belsavel.Game.Mastery
{
    /// <summary>
    /// The player's mastery of a craft: the number of cooks (progress) against the cumulative
    /// thresholds of the craft's levels.
    /// </summary>
    public class CraftMastery : ICraftMasteryViewData
    {
        /// <summary>
        /// Filled with a level number, so level 2 gives icon_mastery_2.png.
        /// </summary>
        private const string kLevelIconFormat = "icon_mastery_{0}.png";

        private readonly AppCraftMessage _craft;
        private readonly List<ItemMasteryMessage> _levels;

        public CraftMastery(AppCraftMessage craft, int progress)
        {
            _craft = craft;
            _levels = craft.masteryLevels;
            MasteryCurrentProgress = progress;
        }

        public string ItemName
        {
            get { return _craft.GetName(); }
        }

        public string ItemThumbnail
        {
            get { return _craft.GetProductItemMessage().CellBoardItem.thumbnail; }
        }

        public string MasteryCurrentLevelIcon
        {
            get { return string.Format(kLevelIconFormat, MasteryCurrentLevel); }
        }

        public string MasteryNextLevelIcon
        {
            // Held at the level count, so at the top level (3 of 3) the next icon names level 3
            // again.
            get { return string.Format(kLevelIconFormat, System.Math.Min(MasteryCurrentLevel + 1, _levels.Count)); }
        }

        public int MasteryCurrentLevel
        {
            // Counts the levels whose threshold the progress reaches: with thresholds 10, 30 and
            // 60, progress 35 gives level 2, and anything below 10 gives 0.
            get { return _levels.Count(level => MasteryCurrentProgress >= level.MasteryThreshold); }
        }

        public int MasteryCurrentProgress { get; private set; }

        /// <summary>
        /// The threshold of the next level; the last level's once all are reached.
        /// </summary>
        public int MasteryNextThreshold
        {
            // The current level is the index of the next level's entry: progress 35 gives index 2
            // and threshold 60. At level 3 the index is held at 2, so the threshold is 60 again.
            get { return _levels[System.Math.Min(MasteryCurrentLevel, _levels.Count - 1)].MasteryThreshold; }
        }

        public string[] MasteryRewardNames
        {
            get { return Rewards().Select(reward => reward.Value.DisplayText()).ToArray(); }
        }

        public string[] MasteryRewardImages
        {
            get { return Rewards().Select(reward => reward.Value.DisplaySpriteName()).ToArray(); }
        }

        public string[] MasteryRewardAmounts
        {
            // Each reward's count is shown as a percentage.
            get { return Rewards().Select(reward => reward.Value.Count() + "%").ToArray(); }
        }

        /// <summary>
        /// The cooks that reach each reward's level.
        /// </summary>
        public string[] MasteryRewardDescriptions
        {
            get { return Rewards().Select(reward => reward.Key.ToString()).ToArray(); }
        }

        private IEnumerable<KeyValuePair<int, IReward>> Rewards()
        {
            // Flattens the rewards in level order and pairs each with its level's threshold, so
            // the four reward arrays come out in the same order and match by index.
            return _levels.SelectMany(level => level.RewardInfo.GetRewards().Select(reward => new KeyValuePair<int, IReward>(level.MasteryThreshold, reward)));
        }
    }
}
