using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Supplies the task cells ("QuestTaskItemCell") of the selected quest; a task's go button
    /// closes the dialog, which then performs the task's action.
    /// </summary>
    public class QuestTaskCollectionViewController : QuestCollectionViewController
    {
        public QuestTaskCollectionViewController(QuestTaskCollectionView view, QuestViewController owner) : base(view, owner)
        {
        }

        public override int GetElementsCount()
        {
            return _owner.SelectedQuestTasks.Count;
        }

        public override string GetElementName(int index)
        {
            return "QuestTaskItemCell";
        }

        public override void OnSetupElement(ICollectionViewElement element)
        {
            ((QuestTaskItemView)element).Configure(this, _owner.SelectedQuestTasks[element.Index]);
        }

        public void OnGoTapped(int index)
        {
            _owner.Dismiss(_owner.SelectedQuestTasks[index].Action);
        }
    }
}
