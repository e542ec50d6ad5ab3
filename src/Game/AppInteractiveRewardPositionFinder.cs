using Belsavel.Rewards;

namespace Belsavel.Game
{
    /// <summary>
    /// The app's position finder for interactive rewards. No code asks it for a position yet.
    /// </summary>
    public class AppInteractiveRewardPositionFinder : IInteractiveRewardPositionFinder
    {
    }
}
