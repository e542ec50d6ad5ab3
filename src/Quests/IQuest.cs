using System.Collections.Generic;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
    /// <summary>
    /// A quest as the quest views and tasks see it.
    /// </summary>
    public interface IQuest
    {
        int Id { get; }

        /// <summary>
        /// Given to the player and not seen yet.
        /// </summary>
        bool IsNew { get; }

        /// <summary>
        /// Its time ran out before it was complete.
        /// </summary>
        bool IsExpired { get; }

        List<IQuestTask> Tasks { get; }

        List<IReward> Rewards { get; }

        QuestMessage GetData();
    }
}
