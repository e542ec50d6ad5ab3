using System;
using System.Collections;

using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// Loads a sprite by name or URL onto the SpriteRenderer of its object once the object is
    /// active, and reports the result through ImageFinishedLoadingCallback.
    /// </summary>
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteLoadingBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Defaults to a no-op so it can be called without a null check.
        /// </summary>
        public Action<bool> ImageFinishedLoadingCallback = a => {};

        private string _spriteNameOrURL;
        private bool _loadFromURL;
        private bool _isLoading;
        private Vector2 _defaultCenter = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Picks up a load that was requested or cut off while the object was inactive.
        /// </summary>
        private void Update()
        {
            StartSpriteLoad();
        }

        /// <summary>
        /// Disabling stops the load's coroutine, so it starts again when the object is active.
        /// </summary>
        private void OnDisable()
        {
            _isLoading = false;
        }

        public void LoadSpriteWhenActive(string spriteNameOrURL, bool isURL)
        {
            _spriteNameOrURL = spriteNameOrURL;
            _loadFromURL = isURL;
            _isLoading = false;

            if (gameObject.activeInHierarchy)
            {
                StartSpriteLoad();
            }
        }

        private void StartSpriteLoad()
        {
            if (!string.IsNullOrEmpty(_spriteNameOrURL) && !_isLoading)
            {
                _isLoading = true;
                StopAllCoroutines();
                StartCoroutine(LoadSprite());
            }
        }

        /// <summary>
        /// The name is cleared once the load has ended, so a failed load is not retried until a
        /// new name is given.
        /// </summary>
        private IEnumerator LoadSprite()
        {
            Texture2D texture;

            if (_loadFromURL)
            {
                DownloadRequest<Texture2D> request = DownloadManager.Instance.DownloadAsset<Texture2D>(_spriteNameOrURL, false);
                yield return request;
                texture = request.DownloadAsset;
            }
            else
            {
                AssetLoadRequest request = AssetManager.Instance.LoadAsset(_spriteNameOrURL, true);
                yield return request;
                texture = request.Asset<Texture2D>();
            }

            _spriteNameOrURL = null;

            if (texture != null)
            {
                GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), _defaultCenter);
            }

            ImageFinishedLoadingCallback(texture != null);
        }
    }
}
