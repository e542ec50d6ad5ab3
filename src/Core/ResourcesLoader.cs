/*
 * Serves asset requests from Unity's Resources folder and caches one entry per asset name. Each
 * entry wraps either a blocking Resources.Load or a Resources.LoadAsync run through
 * CoroutineHelper, records when it was last used and exposes an AssetLoadRequest. Once an async
 * load finishes, its request is swapped for an already complete ResourcesLoadRequest.
 * UnloadIfNecessary evicts entries not used within AssetManager's assetCacheUnloadTime.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Belsavel.Core
{
    /// <summary> Represents a request for a resource that has already been loaded into memory. </summary>
    public class ResourcesLoadRequest : AssetLoadRequest
    {
        /// <summary>
        /// Object here is UnityEngine.Object, since System is not imported in this file.
        /// </summary>
        protected Object obj;

        /// <param name="obj">The already loaded asset.</param>
        public ResourcesLoadRequest(Object obj)
        {
            this.obj = obj;
        }

        public override string Error
        {
            get { return null; }
        }

        public override bool IsFinished
        {
            get { return true; }
        }

        public override float Progress
        {
            get { return 1f; }
        }

        /// <summary>
        /// The as cast gives null when the asset is not of type T.
        /// </summary>
        public override T Asset<T>()
        {
            return obj as T;
        }
    }

    public class ResourcesLoader : IAssetLoader
    {
        private Dictionary<string, IAssetLoaderAsset> _cachedAssets = new Dictionary<string, IAssetLoaderAsset>();

        public ResourcesLoader(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>Loads an asset from the Resources folder.</summary>
        /// <param name="assetName">The name of the asset.</param>
        public AssetLoadRequest LoadAsset(string assetName)
        {
            // A cached entry is returned however it was first loaded, so a name first loaded
            // asynchronously gives LoadAsset a request that may not be finished yet.
            AssetLoadRequest cachedAssetLoadRequest = TryLoadCachedAsset(assetName);
            if (cachedAssetLoadRequest != null)
            {
                return cachedAssetLoadRequest;
            }

            IAssetLoaderAsset loaderAsset = new SynchronousAsset(assetName);
            _cachedAssets[assetName] = loaderAsset;

            return loaderAsset.Request;
        }

        /// <summary>Loads an asset from the Resources folder asynchronously.</summary>
        /// <param name="assetName">The name of the asset.</param>
        public AssetLoadRequest LoadAssetAsync(string assetName)
        {
            AssetLoadRequest cachedAssetLoadRequest = TryLoadCachedAsset(assetName);
            if (cachedAssetLoadRequest != null)
            {
                return cachedAssetLoadRequest;
            }

            IAssetLoaderAsset loaderAsset = new AsynchronousAsset(assetName);
            _cachedAssets[assetName] = loaderAsset;

            return loaderAsset.Request;
        }

        private AssetLoadRequest TryLoadCachedAsset(string assetName)
        {
            if (!_cachedAssets.ContainsKey(assetName))
            {
                return null;
            }

            IAssetLoaderAsset asset = _cachedAssets[assetName];
            // Each cache hit refreshes the access time that UnloadIfNecessary compares against.
            asset.LastAccessTime = Time.time;

            return asset.Request;
        }

        public IEnumerator PreloadAssets()
        {
            return null;
        }

        public bool UnloadIfNecessary()
        {
            float cutOffTime = Time.time - AssetManager.Instance.assetCacheUnloadTime;
            // Keys are copied so entries can be removed while iterating. With assetCacheUnloadTime
            // 60 and Time.time 100 the cutoff is 40, so an entry last used at 30 is cleaned up and
            // dropped.
            var keys = new List<string>(_cachedAssets.Keys);
            foreach (string key in keys)
            {
                if (_cachedAssets[key].LastAccessTime < cutOffTime)
                {
                    _cachedAssets[key].Cleanup();
                    _cachedAssets.Remove(key);
                }
            }
            // Returns false whether or not anything was evicted.
            return false;
        }

        public void Unload()
        {
            // Do nothing.
        }

        /// <summary>
        /// Runs Resources.LoadAsync through a coroutine and replaces its request with a completed
        /// one when the load finishes.
        /// </summary>
        private class AsynchronousAsset : IAssetLoaderAsset
        {
            private CoroutineHelper _coroutine;
            private ResourceRequest _asyncRequest;
    
            public AsynchronousAsset()
            {
            }
    
            public AsynchronousAsset(string assetName)
            {
                Load(assetName);
            }
    
            private ResourceRequest AsyncRequest
            {
                get { return _asyncRequest; }

                set
                {
                    _asyncRequest = value;
    
                    if (_coroutine != null)
                    {
                        // A new request stops the coroutine of the previous one so only one load
                        // drives this entry.
                        _coroutine.Stop();
                    }
                    
                    LastAccessTime = Time.time;
                    Request = new ResourcesAsyncLoadRequest(AsyncRequest);
                    _coroutine = CoroutineHelper.StartCoroutine(Request);
                    _coroutine.CoroutineFinished += HandleAsyncLoadFinished;
                }
            }

            public float LastAccessTime { get; set; }

            public AssetLoadRequest Request { get; private set; }
    
            public void Load(string assetName)
            {
                AsyncRequest = Resources.LoadAsync(assetName);
            }
    
            public void Cleanup()
            {
                if (_coroutine != null)
                {
                    _coroutine.Stop();
                }
            }
    
            private void HandleAsyncLoadFinished(bool manuallyStopped)
            {
                // When the handler reports a manual stop, the in-progress request is kept.
                if (manuallyStopped)
                {
                    return;
                }
    
                // Callers already holding the earlier request keep it; only later cache hits get
                // this completed one.
                Request = new ResourcesLoadRequest(AsyncRequest.asset);
            }
        }

        /// <summary>
        /// Loads with the blocking Resources.Load, so its request is finished as soon as it is
        /// created.
        /// </summary>
        private class SynchronousAsset : IAssetLoaderAsset
        {
            private Object _asset;
    
            public SynchronousAsset(string assetName)
            {
                Load(assetName);
            }
    
            public Object Asset
            {
                get { return _asset; }

                set
                {
                    _asset = value;
                
                    LastAccessTime = Time.time;
                    Request = new ResourcesLoadRequest(Asset);
                }
            }
            
            public float LastAccessTime { get; set; }
    
            public AssetLoadRequest Request { get; private set; }
    
            public void Load(string assetName)
            {
                Asset = Resources.Load(assetName);
            }
    
            public void Cleanup()
            {
            }
        }
    }
}
