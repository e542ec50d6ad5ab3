namespace Belsavel.QuestActions
{
    /// <summary>
    /// Of the actions of one command, the game's own are tried before the shared ones.
    /// </summary>
    public enum QuestActionPriority
    {
        GameSpecific,
        Shared
    }
}
