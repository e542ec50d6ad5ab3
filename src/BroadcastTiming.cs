/// <summary>
/// When a BroadcastMessage state behaviour sends its message.
/// </summary>
public enum BroadcastTiming
{
    OnStateEnter,
    OnStateUpdate,
    OnStateExit,
}
