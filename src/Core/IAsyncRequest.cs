using System;

namespace Belsavel.Core
{
    /// <summary>
    /// IAsyncRequest is used by AsyncRequestManager as well as a tiny bit by AssetLoaderManager to manage asynchronous requests.
    /// It is similar to IAsyncProcess in concept, where the process will become "finished" at some point, but unlike IAsyncProcess, the request usually
    /// doesn't require an explicit call to start.
    /// </summary>
    public interface IAsyncRequest
    {
        /// <summary>
        /// Poll IsFinished, and read Error only once it is true, because the request may still be
        /// running.
        /// </summary>
        string Error { get;}
        bool IsFinished { get;}
        float Progress { get;}
    }
}
