namespace Belsavel.Game
{
    /// <summary>
    /// The quest dialog's list of the selected quest's tasks; it lists as the quest list does.
    /// </summary>
    public class QuestTaskCollectionView : QuestListCollectionView
    {
    }
}
