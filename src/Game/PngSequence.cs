using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// Plays a list of images at frameRate through one UI Image. Frames are loaded in the
    /// background, and playback waits whenever the current frame is not ready.
    /// </summary>
    public class PngSequence : MonoBehaviour
    {
        private List<string> _imageNames;
        private List<Sprite> _cachedSprites;
		private UnityEngine.UI.Image _image;

        private Vector2 _defaultCenter = new Vector2(0.5f, 0.5f);
        private float _frameRate;

        private int _currentImageIndex;
        private bool _waitingForFrameToLoad;
        private float _lastFrameTime;

		public void Initialize(float frameRate, List<string> imageNames, UnityEngine.UI.Image image)
		{
			_frameRate = frameRate;
			_imageNames = imageNames;
			_image = image;
			
			_currentImageIndex = 0;
			_lastFrameTime = Time.time;
			_waitingForFrameToLoad = true;

			//don't want to render the 1st image in sequence
			_image.enabled = false;

			if(_imageNames == null || _imageNames.IsEmpty())
			{
				return;
			}
			
			_cachedSprites = new List<Sprite>(_imageNames.Count);
			for(int i=0; i<_imageNames.Count; i++)
			{
				//@note: can't allocate in pre-loop because ListExtensions.Add for generic type null reference
				_cachedSprites.Add(null);
			}
			
			StartCoroutine(LoadSprites());
		}

		public void Update()
		{
			if (_imageNames == null || _imageNames.Count == 0)
			{
				return;
			}

			// While waiting, no time-based stepping happens. When the sprite arrives it is shown
			// and the frame clock restarts.
			if(_waitingForFrameToLoad)
			{
				if (_cachedSprites[_currentImageIndex] == null)
				{
					return;
				}

				LoadSpriteForCurrentFrame();
				return;
			}
			
			//check how many frames ticked over and jump accordingly, loop through ordered list
			int framesToAdvance = (int)Math.Floor((Time.time - _lastFrameTime) * _frameRate);
			int newImageIndex = (_currentImageIndex + framesToAdvance) % _imageNames.Count;
			// we check this because if no frame were "skipped" then we can keep our else optimized
            if (newImageIndex != _currentImageIndex)
			{
                _currentImageIndex = newImageIndex;
				//frame is done loading, so swap new frame image into image
				if (_cachedSprites[newImageIndex] == null)
				{
					_waitingForFrameToLoad = true;
                }
				else
				{
					LoadSpriteForCurrentFrame();
                }
			}
		}

		private void LoadSpriteForCurrentFrame()
		{
			_image.enabled = true;
			_image.sprite = _cachedSprites[_currentImageIndex];
			// The frame clock restarts only when a sprite is actually shown.
			_lastFrameTime = Time.time;
			_waitingForFrameToLoad = false;
		}
        
        private IEnumerator LoadSprites()
        {
            // Loads one at a time in list order, so early frames are ready first.
            for (int i = 0; i < _cachedSprites.Count; i++)
            {
                AssetLoadRequest assetRequest = Singleton<AssetManager>.Instance.LoadAsset(_imageNames[i], true);
                if(assetRequest.IsFinished == false)
                {
                    yield return StartCoroutine(assetRequest);
                }
                var loadedTexture = assetRequest.Asset<Texture2D>();
                _cachedSprites[i] = Sprite.Create(loadedTexture, new Rect(0f, 0f, loadedTexture.width, loadedTexture.height), _defaultCenter);
            }
        }
    }
}
