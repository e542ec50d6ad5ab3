using System.Collections.Generic;

namespace Belsavel.Quests
{
    /// <summary>
    /// The quests of a chain, first to last (each the parent of the next); the chain's reward is
    /// the item that its last quest gives.
    /// </summary>
    public class QuestChain
    {
        private readonly List<int> _questIds;

        public QuestChain(List<int> questIds, int rewardItemId)
        {
            _questIds = questIds;
            ChainRewardItemId = rewardItemId;
        }

        public int ChainRewardItemId { get; private set; }

        public int ChainQuestLength
        {
            get { return _questIds.Count; }
        }

        /// <summary>
        /// -1 for a quest not in the chain.
        /// </summary>
        public int IndexInChainQuest(IQuest quest)
        {
            return _questIds.IndexOf(quest.Id);
        }
    }
}
