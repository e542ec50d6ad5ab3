/*
 * Drives one pooled UI item that flies from a start point to a target point, optionally resizing
 * on the way, then reports its index and hides itself. Configure resets the tween controller,
 * writes the config into the translation and scaling tweens, and hides the item with zero alpha.
 * When the view system signals show begin, a coroutine waits out the delay, makes the item visible
 * and plays the tween once. On completion the index goes to the callback and the ReusableView
 * hides; when the item returns to the pool, the tween duration and endpoints captured in Awake are
 * restored.
 */
using System;
using System.Collections;
using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// Per-flight settings; a null duration, startSize or targetSize leaves that tween value as it
    /// is, while the start and target positions are written whenever the translation tween is
    /// ITargetable.
    /// </summary>
    public class FlyingUIObjectViewConfig
    {
        public int index;
        public Vector2 startPosition;
        public Vector2 targetPosition;
        public float? duration;
        public float delay;
        public Vector2? startSize;
        public Vector2? targetSize;
        public string imageUrl;
        public Action<int> completionCallback;

        public FlyingUIObjectViewConfig()
        {
        }
    }
    
    [RequireComponent(typeof(ReusableView))]
    public class FlyingUIObjectView : MonoBehaviour, IRecyclable, IConfigurable<FlyingUIObjectViewConfig>,IViewEventSubscriber, IViewShowBeginSubscriber
    {
        [SerializeField]
        private Image _image;

        [SerializeField]
        private TweenBase _translationTween;

        [SerializeField]
        private TweenBase _scalingTween;

        private TweenController _tweenController;

        private CanvasGroup _canvasGroup;

        // Used to hide the fly item
        private ReusableView _reusableView;

        private Action<int> _completionCallback;

        /// <summary>
        /// Duration before animation starts
        /// </summary>
        private float _delay;

        private int _index;

        private float _originalDuration;

        private Vector3? _originalStartSize;
        private Vector3? _originalTargetSize;

        private Vector3? _originalStartPosition;
        private Vector3? _originalTargetPosition;

        private void Awake()
        {
            // A missing tween controller, canvas group, image or translation tween is added at
            // runtime, so the prefab works without inspector wiring; the scaling tween is never
            // added and stays optional.
            _tweenController = gameObject.GetOrAddComponent<TweenController>();
            _canvasGroup = gameObject.GetOrAddComponent<CanvasGroup>();
            if(_image == null)
            {
                _image = gameObject.GetOrAddComponent<Image>();
            }

            if(_translationTween == null)
            {
                _translationTween = gameObject.GetOrAddComponent<TweenRectTranslationPoints>();
            }

            _reusableView = GetComponent<ReusableView>();

            // Adding a helper to listen for shows/hides
            gameObject.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
            // Runs after the components above are resolved, so the cached values come from the
            // translation tween actually in use.
            CacheInitialTweenValues();
        }

        private void OnDestroy()
        {
            // Deccoupling from the view system
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        /// <summary>
        /// Captures the prefab's values once; an endpoint stays null when its tween is not
        /// ITargetable, and RestoreCachedTweenValues then leaves that tween alone.
        /// </summary>
        private void CacheInitialTweenValues()
        {
            _originalDuration = _tweenController.DurationInSeconds;
            if(_translationTween != null)
            {
                // Caching start/end
                ITargetable targetable = (_translationTween as ITargetable);
                if(targetable != null)
                {
                    _originalStartPosition = targetable.Source;
                    _originalTargetPosition = targetable.Target;
                }
            }

            if(_scalingTween != null)
            {
                ITargetable targetable = (_scalingTween as ITargetable);
                if(targetable != null)
                {
                    _originalStartSize = targetable.Source;
                    _originalTargetSize = targetable.Target;
                }
            }
        }

        private void RestoreCachedTweenValues()
        {
            _tweenController.DurationInSeconds = _originalDuration;
            if(_translationTween != null)
            {
                ITargetable targetable = (_translationTween as ITargetable);
                if(targetable != null)
                {
                    if(_originalStartPosition.HasValue)
                    {
                        targetable.Source = _originalStartPosition.Value;
                    }

                    if(_originalTargetPosition.HasValue)
                    {
                        targetable.Target = _originalTargetPosition.Value;
                    }
                }
            }

            if(_scalingTween != null)
            {
                ITargetable targetable = (_scalingTween as ITargetable);
                if(targetable != null)
                {
                    if(_originalStartSize.HasValue)
                    {
                        targetable.Source = _originalStartSize.Value;
                    }

                    if(_originalTargetSize.HasValue)
                    {
                        targetable.Target = _originalTargetSize.Value;
                    }
                }
            }
        }

        public void OnReuse()
        {
        }

        /// <summary>
        /// Undoes the overrides a Configure call wrote into the tweens before the item goes back to
        /// the pool.
        /// </summary>
        public void OnStore()
        {
            RestoreCachedTweenValues();
        }

        public void Configure(FlyingUIObjectViewConfig config)
        {
            // reset animation to its original state
            _tweenController.ResetController();

            // The item jumps to the start point at once, so it does not sit at its previous
            // position before the tween begins.
            transform.localPosition = config.startPosition;

            var translatable = _translationTween as ITargetable;
            if(translatable != null)
            {
                translatable.Source = config.startPosition;
                translatable.Target = config.targetPosition;
            }

            var scalable = _scalingTween as ITargetable;
            if(scalable != null)
            {
                if(config.startSize.HasValue)
                {
                    scalable.Source = config.startSize.Value;
                }

                if(config.targetSize.HasValue)
                {
                    scalable.Target = config.targetSize.Value;
                }
            }

            if(config.duration.HasValue)
            {
                _tweenController.DurationInSeconds = config.duration.Value;
            }

            if(!string.IsNullOrEmpty(config.imageUrl))
            {
                _image.AsyncLoadSprite(config.imageUrl);
            }

            // The image size also starts from startSize; with no startSize the image keeps
            // whatever size it had.
            if(config.startSize.HasValue)
            {
                _image.rectTransform.sizeDelta = config.startSize.Value;
            }

            // Keeping index for the completion callback
            _index = config.index;
            // Delay and callback are only stored here; they take effect in OnViewShowBegin and
            // OnAnimationComplete.
            _delay = config.delay;
            _completionCallback = config.completionCallback;

            // Hide it on config
            _canvasGroup.alpha = 0.0f;
        }

        /// <summary>
        /// Playback starts on show begin, not in Configure, so Show must follow Configure for the
        /// stored delay to apply.
        /// </summary>
        public void OnViewShowBegin(GameObject view)
        {
            StartCoroutine(PlayAfterDelay(_delay));
        }

        /// <summary>
        /// Alpha returns to 1 only after the delay, so a staggered item stays invisible at its
        /// start point until its turn.
        /// </summary>
        public IEnumerator PlayAfterDelay(float delay)
        {
            yield return new WaitForSeconds(delay);

            _canvasGroup.alpha = 1.0f;

            _tweenController.PlayOneShot(delegate ()
            {
                OnAnimationComplete();
            });
        }

        /// <summary>
        /// The callback runs before Hide, so the receiver learns of the completion while the item
        /// is still shown.
        /// </summary>
        private void OnAnimationComplete()
        {
            if(_completionCallback != null)
            {
                _completionCallback(_index);
            }

            _reusableView.Hide();
        }
    }

}
