namespace Belsavel.QuestActions
{
    /// <summary>
    /// A guidance action that a quest's go button performs: the command's first word names it.
    /// </summary>
    public interface IQuestAction
    {
        /// <summary>
        /// The command's words, its name first; false when the action could not be performed.
        /// </summary>
        bool Perform(string[] commandComponents);

        string GetCommand();

        QuestActionPriority GetPriority();
    }
}
