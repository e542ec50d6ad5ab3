/*
 * Bundles a quest list item's settings in public fields: controller, quest, new-badge flag, icon
 * URL and icon filename; as a struct it is copied on assignment.
 */
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Quests;

namespace Belsavel.Game
{
    public struct QuestListItemViewConfig
    {
        public QuestListCollectionViewController controller;
        public IQuest quest;
        public bool newBadgeVisible;
        public string questIconUrl;
        public string questIconFilename;
    }
}
