namespace Belsavel.Core
{
    /// <summary>
    /// IAsyncProcess is used by AsyncProcessor to organize, complete and manage asynchronous processes.
    /// The intention is that a process is a process that has an asynchronous element and waits until all of them are completed
    /// before sending off the callback event.
    /// If you need something that doesn't wait till an explicit call to start, consider using IAsyncRequest
    /// </summary>
    public interface IAsyncProcess
    {
        event AsyncProcessor.OnCompleteAction OnComplete;
        /// <summary>
        /// Nothing runs until Start is called. Subscribe to OnComplete first, so a process that
        /// finishes at once is not missed.
        /// </summary>
        void Start();
    }
}
