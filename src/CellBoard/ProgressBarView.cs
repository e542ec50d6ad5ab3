using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A bar that fills from the time left to the end of the maturity, with the time left on its
    /// label.
    /// </summary>
    public class ProgressBarView : MonoBehaviour
    {
        [SerializeField]
        private Slider _progressSlider;

        [SerializeField]
        private CountdownLabel _timeLeftLabel;

        private float _endTime;
        private long _maturity;

        public void Configure(long timeLeft, long maturity)
        {
            _endTime = Time.time + timeLeft;
            _maturity = maturity;
            _timeLeftLabel.SetupCountdown(timeLeft);
            UpdateProgress();
        }

        private void Update()
        {
            UpdateProgress();
        }

        private void UpdateProgress()
        {
            // A maturity of 0 shows a full bar.
            _progressSlider.value = _maturity > 0 ? 1f - Mathf.Clamp01((_endTime - Time.time) / _maturity) : 1f;
        }
    }
}
