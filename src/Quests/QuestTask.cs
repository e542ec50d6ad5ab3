using System;
using Belsavel.Events;

namespace Belsavel.Quests
{
    /// <summary>
    /// A task of a quest that counts the events it attaches to toward its goal. A task of an
    /// expired quest, or one at its goal, counts nothing more.
    /// </summary>
    public abstract class QuestTask : IQuestTask, IEventListener
    {
        protected SendQTChangeEventMode _sendCEMode;

        private readonly QuestTaskMessage _message;
        private readonly IQuest _quest;
        private int _progress;

        protected QuestTask(QuestTaskMessage message, IQuest quest)
        {
            _message = message;
            _quest = quest;
            SetSendChangeEventMode();
        }

        public abstract void AttachToEvents();

        public abstract void DetachFromEvents();

        public void OnEventReceived(IEvent eventReceived)
        {
            if (!_quest.IsExpired && _progress < Goal)
            {
                HandleReceivedEvent(eventReceived);
            }
        }

        /// <summary>
        /// True when the event counted.
        /// </summary>
        protected abstract bool HandleReceivedEvent(IEvent eventReceived);

        public abstract QuestTaskType GetTaskType();

        protected abstract void SetSendChangeEventMode();

        public int GetProgress()
        {
            return _progress;
        }

        /// <summary>
        /// The progress, at most the goal, is kept in the player's quest data; the quest completes
        /// once every task is at its goal.
        /// </summary>
        public void SetProgress(int progress)
        {
            _progress = Math.Min(progress, Goal);
            Singleton<QuestManager>.Instance.OnTaskProgress(_quest);
        }

        /// <summary>
        /// The progress the player's data holds, without completing anything.
        /// </summary>
        internal void LoadProgress(int progress)
        {
            _progress = progress;
        }

        public int Goal
        {
            get { return _message.goal; }
        }

        public string Description
        {
            get { return _message.description; }
        }

        public string Action
        {
            get { return _message.action; }
        }
    }
}
