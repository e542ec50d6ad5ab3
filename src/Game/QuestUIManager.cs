using System;
using System.Collections.Generic;
using Belsavel.Core.GameContext;
using Belsavel.Quests;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Keeps the quest UI's state: the quest arrow on the HUD, the new quest the dialog shows until
    /// it is seen, and the notices of an expired quest. It follows the quest data from Initialize
    /// until the returned object is disposed.
    /// </summary>
    public class QuestUIManager : Singleton<QuestUIManager>
    {
        private const string kQuestsKey = "Quests";
        private const string kQuestProgressKey = "QuestProgress";

        /// <summary>
        /// Raised when the arrow's status changes.
        /// </summary>
        public static event Action OnQuestStatusChanged = delegate { };

        private QuestArrowModel _arrowModel = new QuestArrowModel();
        private IQuest _newQuestSelected;

        public QuestArrowModel ArrowModel
        {
            get { return _arrowModel; }
        }

        /// <summary>
        /// Runs at start, before the game data: the arrow starts over with no status.
        /// </summary>
        public void PreInitialzeSetup()
        {
            _arrowModel = new QuestArrowModel();
        }

        /// <summary>
        /// Sets the arrow's status from the quest data now and whenever that data changes, until
        /// the returned object is disposed.
        /// </summary>
        public IDisposable Initialize()
        {
            // The quests are made first, so that they follow each change of the data before the arrow.
            RefreshQuestStatus();
            GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
            return new Subscription(() => GameContextController.OnGameContextUpdated -= HandleGameContextUpdated);
        }

        private void HandleGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            if (updatedKeys.ContainsKey(kQuestsKey) || updatedKeys.ContainsKey(kQuestProgressKey))
            {
                RefreshQuestStatus();
            }
        }

        /// <summary>
        /// The dialog shows a new quest: it is marked seen by the next MarkQuestSeen, the one shown
        /// before it now.
        /// </summary>
        public void OnNewQuestSelected(IQuest quest)
        {
            MarkQuestSeen();
            _newQuestSelected = quest;
        }

        /// <summary>
        /// The new quest the dialog showed, if any, is seen now.
        /// </summary>
        public void MarkQuestSeen()
        {
            if (_newQuestSelected != null)
            {
                IQuest quest = _newQuestSelected;
                _newQuestSelected = null;
                Singleton<QuestManager>.Instance.MarkSeen(quest);
            }
        }

        public void OnQuestUIStatusUpdate()
        {
            RefreshQuestStatus();
        }

        /// <summary>
        /// The quest dialog selected an expired quest: it closes (dismiss), and the quest's last
        /// chance is offered, or else the notice that it expired shows.
        /// </summary>
        public void OnExpiredQuestSelected(IQuest quest, Action dismiss)
        {
            dismiss();
            if (quest.GetData().lastChanceCost > 0)
            {
                QuestLastChanceViewController.Present(new QuestLastChanceViewController(quest), ViewPresentation.Immediate);
            }
            else
            {
                QuestExpiredViewController.Present(new QuestExpiredViewController(quest), ViewPresentation.Immediate);
            }
        }

        /// <summary>
        /// The player closes the expired quest, or bought its last chance (paid already): it leaves
        /// the list.
        /// </summary>
        public void CompleteExpiredQuest(int questId, bool bought)
        {
            Singleton<QuestManager>.Instance.CompleteExpiredQuest(questId, bought);
        }

        /// <summary>
        /// The arrow points out new quests while one is unseen, else the quests in progress.
        /// </summary>
        private void RefreshQuestStatus()
        {
            List<IQuest> quests = Singleton<VisibleQuestList>.Instance.QuestList;
            QuestArrowModel.QuestStatus previous = _arrowModel.Status;
            _arrowModel.SetStatus(quests.Exists(quest => quest.IsNew) ? QuestArrowModel.QuestStatus.HasNew
                : quests.Count > 0 ? QuestArrowModel.QuestStatus.InProgress : QuestArrowModel.QuestStatus.None);
            if (_arrowModel.Status != previous)
            {
                OnQuestStatusChanged();
            }
        }

        private class Subscription : IDisposable
        {
            private Action _unsubscribe;

            public Subscription(Action unsubscribe)
            {
                _unsubscribe = unsubscribe;
            }

            public void Dispose()
            {
                if (_unsubscribe != null)
                {
                    _unsubscribe();
                    _unsubscribe = null;
                }
            }
        }
    }
}
