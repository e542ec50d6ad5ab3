/*
 * Holds a quest's content and the player's progress record side by side, building one QuestTask
 * per content task. QuestManager attaches and detaches the tasks to events. Each task reports its
 * count back through QuestManager, which calls SaveTaskProgress to write the counts into the
 * Progress object it passed in. IsExpired and IsComplete are computed fresh on every read from
 * that record, the content and the tasks.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
    /// <summary>
    /// A quest of the "Quests" content with the player's progress in it (none for a quest not given
    /// to the player). Its tasks are made by their type and start from the progress.
    /// </summary>
    public class Quest : IQuest
    {
        private readonly QuestMessage _data;
        private readonly List<QuestTask> _tasks = new List<QuestTask>();

        public Quest(int id, QuestMessage data, QuestProgressMessage progress)
        {
            Id = id;
            _data = data;
            Progress = progress;
            for (int i = 0; i < data.tasks.Count; i++)
            {
                QuestTask task = AppQuestTaskType.MakeTask(data.tasks[i], this);
                // Progress is null for a quest not given to the player, and may hold fewer counts
                // than there are tasks; the tasks it does not cover stay at zero.
                if (progress != null && i < progress.taskProgress.Count)
                {
                    task.LoadProgress(progress.taskProgress[i]);
                }
                _tasks.Add(task);
            }
        }

        public int Id { get; private set; }

        internal QuestProgressMessage Progress { get; private set; }

        public bool IsNew
        {
            get { return Progress != null && !Progress.seen; }
        }

        public bool IsExpired
        {
            // All four conditions must hold. For example, with startTime 1000 and duration 600,
            // the quest counts as expired once TimeUtils.Now reaches 1600. A duration of 0 means
            // the quest never expires.
            get { return Progress != null && !Progress.completed && _data.duration > 0 && Progress.startTime + _data.duration <= TimeUtils.Now; }
        }

        public bool IsComplete
        {
            // A quest with no tasks counts as complete, since TrueForAll on an empty list returns
            // true.
            get { return _tasks.TrueForAll(task => task.GetProgress() >= task.Goal); }
        }

        public List<IQuestTask> Tasks
        {
            get { return _tasks.ConvertAll(task => (IQuestTask)task); }
        }

        public List<IReward> Rewards
        {
            // Every read builds a new list of new reward objects from the content's reward.
            get { return _data.reward == null ? new List<IReward>() : RewardFactoryManager.GetFactory().MakeRewardsWithDescriptor(_data.reward); }
        }

        public QuestMessage GetData()
        {
            return _data;
        }

        internal void AttachTasks()
        {
            _tasks.ForEach(task => task.AttachToEvents());
        }

        internal void DetachTasks()
        {
            _tasks.ForEach(task => task.DetachFromEvents());
        }

        internal void SaveTaskProgress()
        {
            // Only for a quest given to the player, since Progress must not be null. The counts
            // are written in task order, replacing the stored list.
            Progress.taskProgress = _tasks.ConvertAll(task => task.GetProgress());
        }
    }
}
