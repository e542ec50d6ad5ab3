namespace Belsavel.Game
{
    /// <summary>
    /// The quest dialog's header: the quest's name, text and guide, and for a quest of a chain the
    /// image of the chain's reward.
    /// </summary>
    public class QuestViewConfig
    {
        public QuestViewController controller;
        public string questName;
        public string flavorText;
        public string questGiverImagePath;
        public bool isChainQuest;
        public string chainQuestRewardImage;
    }
}
