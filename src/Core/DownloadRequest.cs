using System;
using System.Collections;

using Downloads;
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// A download of one asset by URL. A coroutine can yield it, and then waits until IsFinished.
    /// </summary>
    public class DownloadRequest<T> : IAsyncRequest, IEnumerator where T : class
    {
        private readonly WebDownload _download;
        private readonly Action<T> _downloadedCallback;
        private T _asset;
        private bool _isRead;

        internal DownloadRequest(WebDownload download, Action<T> downloadedCallback)
        {
            _download = download;
            _downloadedCallback = downloadedCallback;
        }

        /// <summary>
        /// A request that is already finished with an asset downloaded before.
        /// </summary>
        internal DownloadRequest(T asset)
        {
            _asset = asset;
            _isRead = true;
        }

        public string Error
        {
            get
            {
                if (_download == null || !_download.IsDone)
                {
                    return null;
                }
                if (_download.Error != null)
                {
                    return _download.Error;
                }
                return DownloadAsset == null ? "Downloaded file is not a " + typeof(T).Name : null;
            }
        }

        public bool IsFinished
        {
            get { return _download == null || _download.IsDone; }
        }

        public float Progress
        {
            get { return _download == null ? 1f : _download.Progress; }
        }

        /// <summary>
        /// Null until the download has finished, and after a failed one.
        /// </summary>
        public T DownloadAsset
        {
            get
            {
                if (!_isRead && IsFinished)
                {
                    _isRead = true;
                    _asset = _download.Error == null ? Read(_download.Bytes) : null;
                    if (_asset != null)
                    {
                        _downloadedCallback(_asset);
                    }
                }
                return _asset;
            }
        }

        object IEnumerator.Current
        {
            get { return null; }
        }

        bool IEnumerator.MoveNext()
        {
            return !IsFinished;
        }

        void IEnumerator.Reset()
        {
        }

        /// <summary>
        /// A texture is sized from the PNG header: width and height as big-endian integers at
        /// bytes 16 and 20.
        /// </summary>
        private static T Read(byte[] bytes)
        {
            if (typeof(T) == typeof(Texture2D) && bytes != null && bytes.Length >= 24)
            {
                return new Texture2D(ReadInt(bytes, 16), ReadInt(bytes, 20)) as T;
            }
            return null;
        }

        private static int ReadInt(byte[] bytes, int offset)
        {
            return bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3];
        }
    }
}
