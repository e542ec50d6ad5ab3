// Stands in for the quest types that issue 18 (quests) brings, until it lands: only what the
// cooking rows (CookingRowView) name. Nothing reaches them while no quest task locks a craft
// (AppCraftMessage.IsLockedByTask). Delete this file when issue 18's types are in the build.
using System;
using Belsavel.UI;

namespace Belsavel.Quests
{
    internal interface IQuest
    {
        QuestMessage GetData();
    }

    internal class QuestManager : Singleton<QuestManager>
    {
        public IQuest LoadQuestById(int questId)
        {
            throw new NotImplementedException("#18");
        }
    }

    internal class VisibleQuestList : Singleton<VisibleQuestList>
    {
        public bool IsQuestIdOrParentVisible(int questId, out int visibleQuestId)
        {
            throw new NotImplementedException("#18");
        }
    }
}

namespace Belsavel.Game
{
    internal class QuestViewController
    {
        public QuestViewController(int questId)
        {
            throw new NotImplementedException("#18");
        }

        public static void Present(QuestViewController controller, ViewPresentation presentation)
        {
            throw new NotImplementedException("#18");
        }
    }
}
