using System;
using System.Collections.Generic;
using Belsavel.Core.GameContext;

namespace Belsavel.Game
{
    /// <summary>
    /// Keeps the quest UI's state: the quest arrow on the HUD. It follows the quest data from
    /// Initialize until the returned object is disposed.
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
            GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
            RefreshQuestStatus();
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
        /// The arrow points out new quests while the quest list holds any.
        /// </summary>
        private void RefreshQuestStatus()
        {
            var quests = Quests.Quests.Instance.Data;
            bool hasQuests = quests != null && quests.data.Count > 0;
            QuestArrowModel.QuestStatus previous = _arrowModel.Status;
            _arrowModel.SetStatus(hasQuests ? QuestArrowModel.QuestStatus.HasNew : QuestArrowModel.QuestStatus.None);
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
