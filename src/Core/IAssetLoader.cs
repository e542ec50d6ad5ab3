/*
 * Declares a named loader whose sync and async loads both return AssetLoadRequest; preloading is
 * an IEnumerator, and UnloadIfNecessary returns a bool.
 */
using System.Collections;

namespace Belsavel.Core
{
    public interface IAssetLoader
    {
        string Name { get;}
        AssetLoadRequest LoadAsset(string assetName);
        AssetLoadRequest LoadAssetAsync(string assetName);
        IEnumerator PreloadAssets();

        void Unload();
        bool UnloadIfNecessary();
    }
}
