using UnityEngine;

namespace Belsavel.Core
{
    /// <summary> Represents a request for a resource that Resources.LoadAsync is loading. </summary>
    public class ResourcesAsyncLoadRequest : AssetLoadRequest
    {
        private readonly ResourceRequest _request;

        public ResourcesAsyncLoadRequest(ResourceRequest request)
        {
            _request = request;
        }

        /// <summary>
        /// Null, as for an already loaded resource: a missing resource gives a null asset.
        /// </summary>
        public override string Error
        {
            get { return null; }
        }

        public override bool IsFinished
        {
            get { return _request.isDone; }
        }

        public override float Progress
        {
            get { return _request.progress; }
        }

        public override T Asset<T>()
        {
            return _request.isDone ? _request.asset as T : null;
        }
    }
}
