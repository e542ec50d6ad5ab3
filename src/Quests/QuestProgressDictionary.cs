using Belsavel.Core;

namespace Belsavel.Quests
{
    /// <summary>
    /// The player's progress in the quests, from the "QuestProgress" key.
    /// </summary>
    public class QuestProgressDictionary : GameContextModel<SharedQuestProgressMapMessage, QuestProgressDictionary>
    {
    }
}
