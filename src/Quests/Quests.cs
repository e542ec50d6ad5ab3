using Belsavel.Core;

namespace Belsavel.Quests
{
    /// <summary>
    /// The quests, from the "Quests" key.
    /// </summary>
    public class Quests : GameContextModel<QuestDictionaryMessage, Quests>
    {
    }
}
