using System.Collections.Generic;

using Downloads;

namespace Belsavel.Core
{
    /// <summary>
    /// Downloads assets by URL. Assets downloaded with cacheAsset set are kept in memory, and later
    /// requests for their URL finish at once.
    /// </summary>
    public class DownloadManager : Singleton<DownloadManager>
    {
        private readonly Dictionary<string, object> _cachedAssets = new Dictionary<string, object>();

        public DownloadRequest<T> DownloadAsset<T>(string url, bool cacheAsset) where T : class
        {
            object cached;
            if (_cachedAssets.TryGetValue(url, out cached) && cached is T)
            {
                return new DownloadRequest<T>((T) cached);
            }

            return new DownloadRequest<T>(new WebDownload(url), delegate (T asset) {
                if (cacheAsset)
                {
                    _cachedAssets[url] = asset;
                }
            });
        }
    }
}
