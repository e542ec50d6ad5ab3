namespace Belsavel.Expansion
{
    /// <summary>
    /// Definition of an interface specifying functions available for the expansion feature to be
    /// able to notify the game of special actions with expansions.
    /// </summary>
    public interface IExpansionFeatureListener
    {
        /// <summary>
        /// Starts a time-delayed user expansion with a particular user expansion.
        /// </summary>
        /// <param name="expansionId">The expansion identifier for the expansion to be bought.</param>
        /// <returns>True if the user expansion was able to be started.</returns>
        bool StartUserExpansion(int expansionId);

        /// <summary>
        /// Finishes a time-delayed user expansion. Note that the server is responsible for
        /// actually adding the ground blocks to the user's tileboard.
        /// </summary>
        /// <param name="expansionId">The expansion identifier for the expansion to be completed.</param>
        /// <param name="groundTileId">The ground tile identifier to replace walls and floors in the new
        /// expansion grid cells.</param>
        void FinishUserExpansion(int expansionId, int groundTileId);
    }
}
