using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The slider of a grocer being built, shown while the grocer is selected: its name, progress and
    /// time left, and finishing it at once for gems. Configure hands over the grocer before Present.
    /// </summary>
    public class GrocerRepairProgressViewController : IContextualCellViewController, IAppRepairProgressViewDelegate, IViewEventSubscriber, IViewDismissSubscriber
    {
        private GrocerShopBehaviour _grocer;
        private ReusableView _slider;
        private bool _shouldDismiss;

        public void Configure(MonoBehaviour data)
        {
            _grocer = (GrocerShopBehaviour)data;
        }

        /// <summary>
        /// A Dismiss before the slider has loaded hides it as soon as it shows.
        /// </summary>
        public void Present()
        {
            _shouldDismiss = false;
            ViewManagerRegistry.NamedViewManager("HUDViewManager").ReuseOrCreate<ReusableView>("GrocerRepairProgressSlider", (ReusableView slider) =>
            {
                _slider = slider;
                slider.GetComponent<AppRepairProgressView>().Configure(this);
                slider.GetOrAddComponent<AndroidBackDeselectBehaviour>();
                slider.SubscribeToViewEvents(this);
                slider.Show();
                if (_shouldDismiss)
                {
                    slider.Hide();
                }
            });
        }

        public void Dismiss()
        {
            _shouldDismiss = true;
            if (_slider != null)
            {
                _slider.Hide();
            }
        }

        public void OnViewDismiss(GameObject view)
        {
            _slider.RemoveComponent<AndroidBackDeselectBehaviour>();
            _slider.UnsubscribeToViewEvents(this);
            _slider = null;
        }

        public long TimeLeft { get { return _grocer.TimeLeft; } }

        public float RepairProgress { get { return _grocer.RepairProgress; } }

        public int ProratedFertilizeCost { get { return _grocer.ProratedFertilizeCost; } }

        public string ItemName { get { return _grocer.ItemName; } }

        public void OnCountdownComplete()
        {
            Dismiss();
        }

        public void OnFertilizeRepairClicked()
        {
            if (_grocer.FertilizeRepair())
            {
                Dismiss();
            }
        }
    }
}
