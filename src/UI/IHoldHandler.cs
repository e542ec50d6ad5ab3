namespace Belsavel.UI
{
    /// <summary>
    /// Listener of a HoldHandler: told when a press has been held long enough, and when that hold
    /// ends.
    /// </summary>
    public interface IHoldHandler
    {
        void OnBeginHold();
        void OnEndHold();
    }
}
