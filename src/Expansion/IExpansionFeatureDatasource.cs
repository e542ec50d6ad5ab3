using Belsavel.CellBoard;

namespace Belsavel.Expansion
{
    /// <summary>
    /// Definition of an interface specifying functions available for the expansion feature to be
    /// able to access the game's expansion data.
    /// </summary>
    public interface IExpansionFeatureDatasource
    {
        /// <summary>
        /// Gets the number of user expansions the user has purchased.
        /// </summary>
        /// <returns>The number of user expansions the user is currently able to access.</returns>
        int NumUserExpansions();

        /// <summary>
        /// Gets the user expansion corresponding with a particular user expansion identifier.
        /// </summary>
        /// <param name="expansionId">The expansion identifier corresponding with a user expansion
        /// the user has purchased.</param>
        /// <returns>The user expansion message for the provided user expansion identifier.</returns>
        UserExpansionMessage UserExpansion(int expansionId);

        /// <summary>
        /// Adds a new player expansion to the expansion data source.
        /// </summary>
        /// <param name="expansion">The user expansion to be added to the user's expansion data source.</param>
        void AddUserExpansion(UserExpansionMessage expansion);
    }
}
