using System;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Plays the TweenBase components on its object and below it from start to end over
    /// DurationInSeconds, in Update. Play runs them once or in a loop, as the prefab sets;
    /// PlayOneShot runs them once and then calls back.
    /// </summary>
    public class TweenController : MonoBehaviour
    {
        [SerializeField]
        private float _durationInSeconds = 1f;

        [SerializeField]
        private bool _loop;

        private bool _isPlaying;
        private float _elapsed;
        private Action _oneShotCompletion;

        public float DurationInSeconds
        {
            get
            {
                return _durationInSeconds;
            }
            set
            {
                _durationInSeconds = value;
            }
        }

        /// <summary>
        /// True starts the tweens from the start unless they are already playing; false stops them
        /// where they are, without a callback.
        /// </summary>
        public bool Play
        {
            set
            {
                _oneShotCompletion = null;
                if(value == false)
                {
                    _isPlaying = false;
                }
                else if(_isPlaying == false)
                {
                    StartPlaying();
                }
            }
        }

        /// <summary>
        /// Plays once from the start, even if looping is set, then calls completion.
        /// </summary>
        public void PlayOneShot(Action completion)
        {
            StartPlaying();
            _oneShotCompletion = completion ?? delegate { };
        }

        /// <summary>
        /// Stops without a callback and puts the tweens back at their start.
        /// </summary>
        public void ResetController()
        {
            _isPlaying = false;
            _oneShotCompletion = null;
            _elapsed = 0f;
            SetProgress(0f);
        }

        private void StartPlaying()
        {
            _isPlaying = true;
            _elapsed = 0f;
            SetProgress(0f);
        }

        private void Update()
        {
            if(_isPlaying == false)
            {
                return;
            }

            _elapsed += Time.deltaTime;
            if(_elapsed < _durationInSeconds)
            {
                SetProgress(_elapsed / _durationInSeconds);
                return;
            }

            if(_loop && _oneShotCompletion == null)
            {
                _elapsed = _durationInSeconds > 0f ? _elapsed % _durationInSeconds : 0f;
                SetProgress(_durationInSeconds > 0f ? _elapsed / _durationInSeconds : 1f);
                return;
            }

            SetProgress(1f);
            _isPlaying = false;
            // Cleared before the call, so the callback may play or stop this controller again.
            Action completion = _oneShotCompletion;
            _oneShotCompletion = null;
            if(completion != null)
            {
                completion();
            }
        }

        private void SetProgress(float progress)
        {
            foreach(TweenBase tween in GetComponentsInChildren<TweenBase>())
            {
                tween.SetProgress(progress);
            }
        }
    }
}
