using System;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// A label that counts seconds down to zero. The text is the formatter's for the whole seconds
    /// left (rounded up); the update callback gets each new value, and the completion callback runs
    /// once, at zero.
    /// </summary>
    public class CountdownLabel : FontController
    {
        private long _seconds;
        private float _endTime;
        private long _shownSeconds;
        private bool _isCounting;
        private Func<long, string> _formatter;
        private Action<long> _updateCallback;
        private Action _completionCallback;

        /// <summary>
        /// Starts counting at once. Without a formatter the time reads as days, hours, minutes and
        /// seconds.
        /// </summary>
        public void SetupCountdown(long seconds, Func<long, string> formatter = null, Action<long> updateCallback = null, Action completionCallback = null)
        {
            _seconds = seconds;
            _formatter = formatter ?? TimeUtils.FormatTwoDigitDHMSString;
            _updateCallback = updateCallback;
            _completionCallback = completionCallback;
            RestartCountdown();
        }

        /// <summary>
        /// Counts again from the seconds given to SetupCountdown.
        /// </summary>
        public void RestartCountdown()
        {
            _endTime = Time.time + _seconds;
            _shownSeconds = -1;
            _isCounting = true;
            Tick();
        }

        /// <summary>
        /// Stops where it is; the completion callback will not run.
        /// </summary>
        public void StopCountdown()
        {
            _isCounting = false;
        }

        private void Update()
        {
            if(_isCounting)
            {
                Tick();
            }
        }

        private void Tick()
        {
            long secondsLeft = Math.Max(0L, (long)Math.Ceiling(_endTime - Time.time));
            if(secondsLeft != _shownSeconds)
            {
                _shownSeconds = secondsLeft;
                text = _formatter(secondsLeft);
                if(_updateCallback != null)
                {
                    _updateCallback(secondsLeft);
                }
            }

            if(secondsLeft == 0 && _isCounting)
            {
                _isCounting = false;
                if(_completionCallback != null)
                {
                    _completionCallback();
                }
            }
        }
    }
}
