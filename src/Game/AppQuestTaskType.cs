/*
 * MakeTask turns a quest task message into its task by comparing the message's type with each
 * static task type's Name and building the match for the quest.
 */
using System;
using Belsavel.Quests;

namespace Belsavel.Game
{
    /// <summary>
    /// The game's quest task types, and the task that the quest data's type name makes.
    /// </summary>
    public static class AppQuestTaskType
    {
        public static readonly QuestTaskType QuestTaskCompleteTimedOrder = new QuestTaskType("CompleteTimedOrder");
        public static readonly QuestTaskType QuestTaskCompleteTimedOrderset = new QuestTaskType("CompleteTimedOrderset");

        public static QuestTask MakeTask(QuestTaskMessage message, IQuest quest)
        {
            if (message.type == QuestTaskCompleteTimedOrder.Name)
            {
                return new CompleteTimedOrderQuestTask(message, quest);
            }
            if (message.type == QuestTaskCompleteTimedOrderset.Name)
            {
                return new CompleteTimedOrdersetQuestTask(message, quest);
            }
            // Any other type, null included, throws a FormatException that names it, so a new task
            // type needs both a field and a branch here.
            throw new FormatException("no quest task type " + message.type);
        }
    }
}
