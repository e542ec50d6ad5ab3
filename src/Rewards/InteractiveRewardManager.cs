namespace Belsavel.Rewards
{
    /// <summary>
    /// Keeps the app's finder of the positions that rewards collected by a tap go to.
    /// </summary>
    public class InteractiveRewardManager : Singleton<InteractiveRewardManager>
    {
        public IInteractiveRewardPositionFinder positionFinder;
    }
}
