namespace Belsavel.Rewards
{
    /// <summary>
    /// Finds where on screen the app's interactive rewards go. The app sets one on
    /// InteractiveRewardManager at start; no code asks it for a position.
    /// </summary>
    public interface IInteractiveRewardPositionFinder
    {
    }
}
