using System.Collections.Generic;

namespace Belsavel.Quests
{
    /// <summary>
    /// The quests the quest dialog lists: those given to the player and not complete, by id.
    /// </summary>
    public class VisibleQuestList : Singleton<VisibleQuestList>
    {
        public List<IQuest> QuestList
        {
            get { return Singleton<QuestManager>.Instance.QuestsInProgress; }
        }

        /// <summary>
        /// True when the quest, or one before it in its chain, is listed: visibleQuestId is that
        /// quest's id (else 0).
        /// </summary>
        public bool IsQuestIdOrParentVisible(int questId, out int visibleQuestId)
        {
            var checkedIds = new HashSet<int>();
            for (int id = questId; id != 0 && checkedIds.Add(id); id = Singleton<QuestManager>.Instance.ParentQuestId(id))
            {
                if (QuestList.Exists(quest => quest.Id == id))
                {
                    visibleQuestId = id;
                    return true;
                }
            }
            visibleQuestId = 0;
            return false;
        }
    }
}
