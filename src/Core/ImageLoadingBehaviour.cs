/*
 * Loads a sprite for a UI Image, either as a named asset through AssetManager or as a texture
 * downloaded from a URL, and shows a spinner prefab while an asset still has to be downloaded.
 * LoadSpriteWhenActive stores the request, and StartSpriteLoad, called from it or from Update,
 * starts the spinner and load coroutines. AsyncLoadImageSprite applies the texture, fires
 * ImageFinishedLoadingCallback and then removes this component. _isLoading keeps Update from
 * restarting a running load, and OnDisable clears it so a load cut off by deactivation starts
 * again later.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using S8DebugNameSpace;
using S8LogLevels = S8Debug.LoggerNameSpace.S8LogLevels;

using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Core
{
    [RequireComponent(typeof(Image))]
    public class ImageLoadingBehaviour : MonoBehaviour 
    {
        [SerializeField]
        private string _spriteNameOrURL = string.Empty;

        /// <summary>
        /// Defaults to a no-op so it can be invoked without a null check; the extension methods
        /// replace it for each request.
        /// </summary>
        public Action<bool> ImageFinishedLoadingCallback = a => {};

        private bool _hasLoadingIndicator;
        private bool _isLoading;
        private Image _imageComponent;
        private GameObject _spinner;
        /// <summary>
        /// Shared by every instance and keyed by URL, so a URL downloaded once becomes a sprite
        /// again without another download; named assets do not use it.
        /// </summary>
        private static Dictionary<string, Texture2D> _cachedImages = new Dictionary<string, Texture2D>();
        private string _spinnerName = "LoadingSpinner";
        /// <summary>
        /// Set once the sprite is applied, so a spinner prefab that finishes loading afterwards is
        /// not instantiated.
        /// </summary>
        private bool _complete;
        private bool _loadFromURL;
        private Vector2 defaultCenter = new Vector2(0.5f, 0.5f);

        private Image ImageComponent
        {
            get
            {
                if (_imageComponent == null)
                {
                    _imageComponent = GetComponent<Image>();
                }

                return _imageComponent;
            }
        }

        private void OnEnable()
        {
            // An Image that has no sprite yet is hidden so nothing is drawn before the load
            // finishes.
            if (ImageComponent.sprite == null)
            {
                ImageComponent.enabled = false;
            }
        }

        /// <summary>
        /// Runs every frame, but StartSpriteLoad does nothing while _isLoading is set. This also
        /// picks up a load that was requested while the object was inactive, or cut off by its
        /// deactivation.
        /// </summary>
        private void Update()
        {
            StartSpriteLoad();
        }

        private void OnDisable()
        {
            // Unity stops this component's coroutines on disable. This removes the spinner and
            // shows the Image again, and clears _isLoading so Update starts the load again once
            // the object is active.
            _isLoading = false;
            Cleanup();
        }

        private void OnDestroy()
        {
            Cleanup();
        }

        private void Cleanup()
        {
            if (_hasLoadingIndicator && _spinner != null) 
            {
                Destroy(_spinner);
                _spinner = null;
            }

            ImageComponent.enabled = true;
        }

        public void LoadSpriteWhenActive(string spriteNameOrURL, bool isURL)
        {
            _spriteNameOrURL = spriteNameOrURL;
            // Clearing _isLoading lets the new request start even while an earlier one runs;
            // StartSpriteLoad then stops the earlier coroutines.
            _isLoading = false;
            _loadFromURL = isURL;

            // While the object is inactive nothing starts here; Update begins the load once it is
            // active.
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
                // Stops any earlier load and spinner coroutines so only the latest request applies
                // its result.
                StopAllCoroutines();

                // If the asset still has to be downloaded, use the loading spinner for buffering.
                if (!AssetManager.Instance.IsAssetDownloaded(_spriteNameOrURL))
                {
                    _hasLoadingIndicator = true;
                    StartCoroutine(AddLoadingIndicatorPrefab());
                }

                StartCoroutine(AsyncLoadImageSprite());
            }
        }

        private IEnumerator AsyncLoadImageSprite()
        {
            Texture2D loadedTexture = null;

            if (_loadFromURL)
            {
                // On a cache hit the coroutine never yields, so the sprite is applied within the
                // StartCoroutine call itself.
                if (!_cachedImages.TryGetValue(_spriteNameOrURL, out loadedTexture))
                {
                    DownloadRequest<Texture2D> request = DownloadManager.Instance.DownloadAsset<Texture2D>(_spriteNameOrURL, false);
                    yield return StartCoroutine(request);

                    loadedTexture = request.DownloadAsset;
                    if (loadedTexture != null)
                    {
                        // Only successful downloads are cached, so a failed URL is downloaded
                        // again on the next request.
                        _cachedImages[_spriteNameOrURL] = loadedTexture;
                    }
                }
            }
            else 
            {
                AssetLoadRequest assetLoadRequest = AssetManager.Instance.LoadAsset(_spriteNameOrURL, true);

                // Skipping the yield for an already finished request applies the sprite in the
                // same frame.
                if (!assetLoadRequest.IsFinished)
                {
                    yield return StartCoroutine(assetLoadRequest);
                }
    
                loadedTexture = assetLoadRequest.Asset<Texture2D>();
            }
    
            if (loadedTexture == null) 
            {
                // On failure the Image is shown again even without a sprite, and _isLoading stays
                // set, so Update does not retry until LoadSpriteWhenActive is called again.
                Cleanup();
                ImageFinishedLoadingCallback(false);
            }
            else
            {
                // The sprite covers the whole texture with a centred pivot; a 256 by 128 texture
                // gives Rect(0, 0, 256, 128).
                ImageComponent.sprite = Sprite.Create(loadedTexture, new Rect(0f, 0f, loadedTexture.width, loadedTexture.height), defaultCenter);
                ImageComponent.enabled = true;

                if (_hasLoadingIndicator) 
                {
                    Destroy(_spinner);
                    _spinner = null;
                }
        
                ImageFinishedLoadingCallback(true);

                _complete = true;

                Cleanup();

                // Only this component is removed; the Image keeps its new sprite, and a later load
                // request adds a fresh component.
                Destroy(this);
            }
        }

        private IEnumerator AddLoadingIndicatorPrefab()
        {
            // The Image stays hidden while the spinner stands in for it; Cleanup or a successful
            // load shows it again.
            ImageComponent.enabled = false;
    
            AssetLoadRequest assetLoadRequest = AssetManager.Instance.LoadAsset("LoadingSpinner.prefab", true);
            yield return StartCoroutine(assetLoadRequest);

            // If the sprite arrived while the spinner prefab was loading, no spinner is created.
            if (_complete)
            {
                yield break;
            }
    
            GameObject prefab = assetLoadRequest.Asset<GameObject>();
            if (prefab == null) 
            {
                yield break;
            }
    
            if (_spinner == null) 
            {
                _spinner = Instantiate(prefab);
                _spinner.name = _spinnerName;
                // Parenting without keeping world position places the spinner by its prefab's
                // local transform inside the Image.
                _spinner.transform.SetParent(gameObject.transform, false);
            }
        }
    }
}
