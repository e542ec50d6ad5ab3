using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// Loads assets by file name ("name.prefab", "name.mat", "name.png") through the registry's
    /// local loader. The extension says what the caller expects: a GameObject for .prefab, a
    /// Material for .mat, a Texture2D for an image (which callers turn into a Sprite). As with
    /// Resources, one name without its extension names one asset.
    /// </summary>
    public class AssetManager : Singleton<AssetManager>
    {
        /// <summary>
        /// Seconds a cached asset is kept after its last use. Also how often the cache is checked.
        /// </summary>
        public float assetCacheUnloadTime = 60f;

        private float _lastUnloadCheckTime;

        private void Update()
        {
            if (Time.time - _lastUnloadCheckTime >= assetCacheUnloadTime)
            {
                _lastUnloadCheckTime = Time.time;
                AssetRegistry.Instance.LocalLoader.UnloadIfNecessary();
            }
        }

        /// <summary>
        /// A missing asset gives a finished request with a null asset.
        /// </summary>
        public AssetLoadRequest LoadAsset(string name, bool loadAsync)
        {
            IAssetLoader loader = AssetRegistry.Instance.LocalLoader;
            string path = ResourcePath(name);
            return loadAsync ? loader.LoadAssetAsync(path) : loader.LoadAsset(path);
        }

        /// <summary>
        /// Loads only from the assets on the device, never from the network.
        /// </summary>
        public AssetLoadRequest LoadLocalAssetAsync(string name)
        {
            return AssetRegistry.Instance.LocalLoader.LoadAssetAsync(ResourcePath(name));
        }

        /// <summary>
        /// True when the asset is on the device, so loading it needs no download. A URL is never
        /// downloaded yet.
        /// </summary>
        public bool IsAssetDownloaded(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Contains("://"))
            {
                return false;
            }
            return Resources.Load(ResourcePath(name)) != null;
        }

        /// <summary>
        /// The Resources path is the name without its extension: "Icons/coin.png" gives "Icons/coin".
        /// </summary>
        private static string ResourcePath(string name)
        {
            int dot = name.LastIndexOf('.');
            return dot > name.LastIndexOf('/') ? name.Substring(0, dot) : name;
        }
    }
}
