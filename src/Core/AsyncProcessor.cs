namespace Belsavel.Core
{
    /// <summary>
    /// Organizes IAsyncProcess instances; a process raises OnCompleteAction with itself when it
    /// has finished.
    /// </summary>
    public class AsyncProcessor
    {
        public delegate void OnCompleteAction(IAsyncProcess process);
    }
}
