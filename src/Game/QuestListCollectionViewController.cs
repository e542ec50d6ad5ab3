/*
 * Lists the owner's ActiveQuests, configures each QuestListItemView with its quest, new flag and
 * icon, and passes taps back to the owner by index.
 */
using Belsavel.Quests;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Supplies the quest list's cells ("QuestListItemCell"), one per listed quest; a tapped cell
    /// selects its quest.
    /// </summary>
    public class QuestListCollectionViewController : QuestCollectionViewController
    {
        public QuestListCollectionViewController(QuestListCollectionView view, QuestViewController owner) : base(view, owner)
        {
        }

        public override int GetElementsCount()
        {
            return _owner.ActiveQuests.Count;
        }

        public override string GetElementName(int index)
        {
            return "QuestListItemCell";
        }

        public override void OnSetupElement(ICollectionViewElement element)
        {
            // element.Index picks the quest, so it must be below the current count of
            // ActiveQuests.
            IQuest quest = _owner.ActiveQuests[element.Index];
            ((QuestListItemView)element).Configure(new QuestListItemViewConfig
            {
                controller = this,
                quest = quest,
                newBadgeVisible = quest.IsNew,
                questIconFilename = quest.GetData().icon
            });
        }

        public void OnItemTapped(int index)
        {
            // index is the cell's Index, the same position in ActiveQuests that was used at setup.
            _owner.OnActiveQuestSelected(index);
        }
    }
}
