namespace Belsavel.Crafting
{
    /// <summary>
    /// Maturity counts fertilizer as well as time, so it can run ahead of what CraftTimeElapsed
    /// alone would give.
    /// </summary>
    public interface ICraftModel
    {
        /// <summary>
        /// Gets the current maturity of this craft.
        /// This is the maturity considering elapsed time and fertilizer.
        /// </summary>
        int CraftMaturity { get; }

        /// <summary>
        /// Gets the number of seconds passed since the craft started.
        /// </summary>
        int CraftTimeElapsed { get; }

        /// <summary>
        /// Gets the number of seconds left until the craft is mature.
        /// </summary>
        int CraftTimeRemaining { get; }

        /// <summary>
        /// Gets the current fertilize cost of the craft 
        /// </summary>
        int FertilizeCost { get; }
        
        /// <summary>
        /// Both actions return false when they could not be carried out.
        /// </summary>
        bool StartCraft(int craftId);
        bool Fertilize();
    }
}
