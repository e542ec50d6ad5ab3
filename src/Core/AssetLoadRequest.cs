using System.Collections;

namespace Belsavel.Core
{
    /// <summary>
    /// A request for an asset. A coroutine can yield it, and then waits until IsFinished.
    /// </summary>
    public abstract class AssetLoadRequest : IAsyncRequest, IEnumerator
    {
        public abstract string Error { get; }
        public abstract bool IsFinished { get; }
        public abstract float Progress { get; }

        /// <summary>
        /// The loaded asset, or null while loading, when it is missing, or when it is not a T.
        /// </summary>
        public abstract T Asset<T>() where T : class;

        object IEnumerator.Current
        {
            get { return null; }
        }

        /// <summary>
        /// Holds no state of its own, so several coroutines may wait on one cached request.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            return !IsFinished;
        }

        void IEnumerator.Reset()
        {
        }
    }
}
