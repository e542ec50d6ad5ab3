namespace Belsavel.Quests
{
    /// <summary>
    /// Whether a task's progress goes to the server as a change event. NeverSend: the server counts
    /// it from the change events that make it.
    /// </summary>
    public enum SendQTChangeEventMode
    {
        NeverSend
    }
}
