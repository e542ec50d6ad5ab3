namespace Belsavel.Tutorials
{
    /// <summary>
    /// A step of a tutorial: loaded from its message, started and ended by the tutorial; the
    /// tutorial moves on once it has loaded and its exit condition is met (at once by default).
    /// </summary>
    public abstract class TutorialAction
    {
        public virtual void LoadFromMessage(TutorialActionMessage message)
        {
        }

        public virtual void OnActionStarted()
        {
        }

        public virtual void OnActionEnded()
        {
        }

        public virtual bool IsExitConditionMet()
        {
            return true;
        }

        public virtual bool IsFinishedLoading()
        {
            return true;
        }
    }
}
