using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Game;
using Belsavel.Quests.ChangeEvents;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
    /// <summary>
    /// The player's quests, from the "Quests" content and the player's "QuestProgress": those given
    /// and not complete count their tasks' events. A quest whose tasks are all done completes: its
    /// rewards are given and the next quest of its chain starts.
    /// </summary>
    public class QuestManager : Singleton<QuestManager>
    {
        private const string kQuestsKey = "Quests";
        private const string kQuestProgressKey = "QuestProgress";

        public static event Action<IQuest> OnQuestComplete = delegate { };
        public static event Action<IQuest> OnExpiredQuestComplete = delegate { };

        private readonly List<Quest> _quests = new List<Quest>();

        private void Awake()
        {
            GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
            Reload();
        }

        protected override void OnDestroy()
        {
            GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
            _quests.ForEach(quest => quest.DetachTasks());
            base.OnDestroy();
        }

        /// <summary>
        /// The quests given to the player and not complete, by id.
        /// </summary>
        internal List<IQuest> QuestsInProgress
        {
            get { return _quests.ConvertAll(quest => (IQuest)quest); }
        }

        /// <summary>
        /// The player's quest, or else the content's (not given); null for an unknown id.
        /// </summary>
        public IQuest LoadQuestById(int questId)
        {
            Quest quest = _quests.Find(candidate => candidate.Id == questId);
            QuestMessage data = quest == null ? Data(questId) : null;
            return quest ?? (data == null ? null : new Quest(questId, data, null));
        }

        public bool IsChainQuest(IQuest quest)
        {
            return FindQuestChain(quest).ChainQuestLength > 1;
        }

        public QuestChain FindQuestChain(IQuest quest)
        {
            var ids = new List<int> { quest.Id };
            for (int parent = ParentQuestId(quest.Id); parent != 0 && !ids.Contains(parent); parent = ParentQuestId(parent))
            {
                ids.Insert(0, parent);
            }
            for (int next = NextQuestId(quest.Id); next != 0 && !ids.Contains(next); next = NextQuestId(next))
            {
                ids.Add(next);
            }
            QuestMessage last = Data(ids[ids.Count - 1]);
            return new QuestChain(ids, last != null && last.reward != null ? last.reward.ItemId : 0);
        }

        /// <summary>
        /// The quest before this one in its chain; 0 for none.
        /// </summary>
        public int ParentQuestId(int questId)
        {
            QuestMessage data = Data(questId);
            return data == null || Data(data.parentQuestId) == null ? 0 : data.parentQuestId;
        }

        public bool IsQuestComplete(int questId)
        {
            QuestProgressMessage progress;
            var progresses = QuestProgressDictionary.Instance.Data;
            return progresses != null && progresses.data.TryGetValue(questId, out progress) && progress.completed;
        }

        /// <summary>
        /// A task of the quest counted: its progress is kept, and the quest completes once every
        /// task is done.
        /// </summary>
        internal void OnTaskProgress(IQuest quest)
        {
            Quest given = quest as Quest;
            if (given == null || !_quests.Contains(given))
            {
                return;
            }
            given.SaveTaskProgress();
            if (given.IsComplete)
            {
                given.DetachTasks();
                given.Progress.completed = true;
                given.Rewards.ForEach(reward => reward.Apply());
                ChangeEventController.Instance.AddChangeEvent(new CompleteQuestChangeEventMessage(given.Id));
                int next = NextQuestId(given.Id);
                if (next != 0 && !QuestProgressDictionary.Instance.Data.data.ContainsKey(next))
                {
                    QuestProgressDictionary.Instance.Data.data[next] = new QuestProgressMessage { startTime = TimeUtils.Now };
                }
                Changed();
                OnQuestComplete(given);
            }
        }

        /// <summary>
        /// Closes an expired quest; bought (its last chance paid), its rewards are given.
        /// </summary>
        internal void CompleteExpiredQuest(int questId, bool bought)
        {
            Quest quest = _quests.Find(candidate => candidate.Id == questId);
            if (quest == null || !quest.IsExpired)
            {
                return;
            }
            if (bought)
            {
                quest.Rewards.ForEach(reward => reward.Apply());
            }
            QuestProgressDictionary.Instance.Data.data.Remove(questId);
            ChangeEventController.Instance.AddChangeEvent(new CompleteExpiredQuestChangeEventMessage(questId, bought));
            Changed();
            OnExpiredQuestComplete(quest);
        }

        /// <summary>
        /// Marks the quest seen in the player's data.
        /// </summary>
        internal void MarkSeen(IQuest quest)
        {
            Quest given = quest as Quest;
            if (given != null && given.Progress != null && !given.Progress.seen)
            {
                given.Progress.seen = true;
                ChangeEventController.Instance.AddChangeEvent(new QuestSeenChangeEventMessage(given.Id));
                Changed();
            }
        }

        private void Changed()
        {
            Reload();
            Singleton<QuestUIManager>.Instance.OnQuestUIStatusUpdate();
        }

        private void HandleGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            if (updatedKeys.ContainsKey(kQuestsKey) || updatedKeys.ContainsKey(kQuestProgressKey))
            {
                Reload();
            }
        }

        private void Reload()
        {
            _quests.ForEach(quest => quest.DetachTasks());
            _quests.Clear();
            var progresses = QuestProgressDictionary.Instance.Data;
            if (progresses == null || Quests.Instance.Data == null)
            {
                return;
            }
            foreach (var progress in progresses.data.OrderBy(entry => entry.Key))
            {
                QuestMessage data = Data(progress.Key);
                if (data != null && !progress.Value.completed)
                {
                    var quest = new Quest(progress.Key, data, progress.Value);
                    quest.AttachTasks();
                    _quests.Add(quest);
                }
            }
        }

        private static QuestMessage Data(int questId)
        {
            QuestMessage data = null;
            var quests = Quests.Instance.Data;
            if (quests != null)
            {
                quests.data.TryGetValue(questId, out data);
            }
            return data;
        }

        /// <summary>
        /// The quest after this one in its chain (the first whose parent it is); 0 for none.
        /// </summary>
        private static int NextQuestId(int questId)
        {
            var quests = Quests.Instance.Data;
            return quests == null ? 0 : quests.data.Where(entry => entry.Value.parentQuestId == questId).Select(entry => entry.Key).DefaultIfEmpty(0).Min();
        }
    }
}
