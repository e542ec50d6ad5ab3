namespace Belsavel.Core
{
    /// <summary>
    /// This interface defines the behaviour of an asset in Belsavel that is being
    /// loaded by an IAssetLoader, usually part of the AssetLoaderManager.
    /// <br/> The asset will be in control of the IAsyncRequest itself while loading.
    /// Meanwhile, the asset will provide a destroy function delegate to the IAsyncRequest
    /// so the request could destroy itself when done.
    /// </summary>
    public interface IAssetLoaderAsset
    {
        /// <summary>
        /// Settable, so whoever loads the asset can record when it was last used.
        /// </summary>
        float LastAccessTime { get; set; }
        AssetLoadRequest Request { get; }

        void Load(string assetName);
        void Cleanup();
    }
}
