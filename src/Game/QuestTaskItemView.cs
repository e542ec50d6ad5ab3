using Belsavel.Quests;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// A task of the selected quest: its text and progress ("1/2"), and a go button while it is
    /// not done and has an action.
    /// </summary>
    public class QuestTaskItemView : MonoBehaviour, ICollectionViewElement
    {
        [SerializeField] private FontController _descriptionLabel;
        [SerializeField] private FontController _progressLabel;
        [SerializeField] private GameObject _goButton;

        private QuestTaskCollectionViewController _controller;

        public int Index { get; set; }

        public void Configure(QuestTaskCollectionViewController controller, IQuestTask task)
        {
            _controller = controller;
            _descriptionLabel.text = task.Description;
            _progressLabel.text = string.Format("{0}/{1}", task.GetProgress(), task.Goal);
            _goButton.SetActive(!string.IsNullOrEmpty(task.Action) && task.GetProgress() < task.Goal);
        }

        public void OnGoTapped()
        {
            _controller.OnGoTapped(Index);
        }
    }
}
