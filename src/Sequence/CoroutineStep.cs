namespace Belsavel.Sequence
{
    /// <summary>
    /// A step of a sequence that runs as a coroutine.
    /// </summary>
    public class CoroutineStep
    {
    }
}
