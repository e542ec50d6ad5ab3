using Belsavel.Core;
using Belsavel.Expansion;
using Belsavel.Quests;

namespace Belsavel.Game
{
    /// <summary>
    /// Definition of an interface specifying functions available for the expansion feature to be
    /// able to access the game's expansion data.
    /// </summary>
    public interface IAppExpansionFeatureDatasource : IExpansionFeatureDatasource
    {
        /// <summary>
        /// Gets the quest corresponding with the user expansion identifier. Indexing each level's
        /// quests based on the index of the tileboard expansion for the level.
        /// </summary>
        /// <param name="expansionId">The expansion identifier corresponding with a user expansion
        /// the user has purchased.</param>
        /// <returns>The quest object corresponding with the provided user expansion identifier.</returns>
        IQuest QuestForExpansion(int expansionId);
    }
}
