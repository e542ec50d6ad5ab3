/*
 * Carries the id of the quest shown in the quest debug overlay.
 */
namespace Belsavel.Game
{
    public class QuestDebugViewConfig
    {
        public int questId;
    }
}
