using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The slider of a building under way: its name, the progress, the time left counting down and
    /// the gems that finish it now.
    /// </summary>
    public class AppRepairProgressView : MonoBehaviour, IConfigurable<IAppRepairProgressViewDelegate>
    {
        [SerializeField] private FontController _itemNameLabel;
        [SerializeField] private Slider _progressSlider;
        [SerializeField] private CountdownLabel _countdownLabel;
        [SerializeField] private FontController _fertilizeCostLabel;

        private IAppRepairProgressViewDelegate _delegate;

        public void Configure(IAppRepairProgressViewDelegate repairDelegate)
        {
            _delegate = repairDelegate;
            _itemNameLabel.text = repairDelegate.ItemName;
            _progressSlider.value = repairDelegate.RepairProgress;
            _fertilizeCostLabel.text = repairDelegate.ProratedFertilizeCost.ToString();
            // A time left below zero is over already.
            _countdownLabel.SetupCountdown(System.Math.Max(0, repairDelegate.TimeLeft), TimeUtils.FormatInHMS, HandleCountdownUpdate, repairDelegate.OnCountdownComplete);
        }

        void HandleCountdownUpdate(long remaining)
        {
            _fertilizeCostLabel.text = _delegate.ProratedFertilizeCost.ToString();
        }

        public void OnFertilizeRepairClicked()
        {
            _delegate.OnFertilizeRepairClicked();
        }
    }
}
