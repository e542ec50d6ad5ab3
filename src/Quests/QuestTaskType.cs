namespace Belsavel.Quests
{
    /// <summary>
    /// A kind of quest task, named as the quest data's tasks name it.
    /// </summary>
    public class QuestTaskType
    {
        public QuestTaskType(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
