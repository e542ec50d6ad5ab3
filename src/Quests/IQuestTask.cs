namespace Belsavel.Quests
{
    /// <summary>
    /// A task of a quest as the quest dialog shows it.
    /// </summary>
    public interface IQuestTask
    {
        string Description { get; }

        int GetProgress();

        int Goal { get; }

        /// <summary>
        /// The quest action that leads the player to the task; null or empty for none.
        /// </summary>
        string Action { get; }
    }
}
