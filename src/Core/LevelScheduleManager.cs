namespace Belsavel.Core
{
    /// <summary>
    /// The level schedule, from the "LevelSchedule" key.
    /// </summary>
    public class LevelScheduleManager : GameContextModel<LevelScheduleMessage, LevelScheduleManager>
    {
        /// <summary>
        /// How far the experience has come from the start of the level to the start of the next,
        /// from 0 to 1. With levels beginning at 0, 10 and 30 experience, level 2 with 15
        /// experience is 0.25 of the way. The last level of the schedule (or a level beyond it)
        /// counts as full; without a schedule the progress is 0.
        /// </summary>
        public float ExperienceProgress(int level, int experience)
        {
            if (Data == null || level < 1 || Data.levelExperience.Count == 0)
            {
                return 0f;
            }
            if (level >= Data.levelExperience.Count)
            {
                return 1f;
            }

            int levelStart = Data.levelExperience[level - 1];
            int nextLevelStart = Data.levelExperience[level];
            if (nextLevelStart <= levelStart)
            {
                return 1f;
            }
            float progress = (float)(experience - levelStart) / (nextLevelStart - levelStart);
            return progress < 0f ? 0f : (progress > 1f ? 1f : progress);
        }
    }
}
