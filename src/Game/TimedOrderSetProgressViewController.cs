/*
 * Drives a reusable progress slider in the HUD view manager that shows time left, repair progress
 * and the prorated fertilize cost. Each property forwards to the behaviour set through Configure,
 * so Configure must run before the view reads them. Present reuses or creates the slider,
 * configures it and subscribes to its events. Dismiss hides it, and both a finished countdown and
 * a successful fertilize lead to Dismiss. OnViewDismiss strips the back-button component and drops
 * the view reference.
 */
using Belsavel.UI;

namespace Belsavel.Game
{
    public class TimedOrderSetProgressViewController : IContextualCellViewController, Belsavel.Core.IConfigurable<UnityEngine.MonoBehaviour>, IAppRepairProgressViewDelegate, IViewEventSubscriber, IViewDismissSubscriber
    {
        private AppTimedOrderSetBehaviour _behavior;
        private ReusableView _reusableSliderView;
        /// <summary>
        /// Records a Dismiss that arrives before the reuse-or-create callback has run, so that
        /// callback hides the view right after showing it.
        /// </summary>
        private bool _shouldDismiss;
        
        public TimedOrderSetProgressViewController()
        {
        }    

        public void Present()
        {
            ShowView();
        }
       
        private void ShowView()
        {
            // Reset on every show so that a dismiss from an earlier presentation does not hide a
            // new one.
            _shouldDismiss = false;
            ViewManagerRegistry.NamedViewManager("HUDViewManager").ReuseOrCreate<ReusableView>("TimedOrderSetRepairProgressSlider", (ReusableView reusableView) =>
            {   
                _reusableSliderView = reusableView;
                var appRepairProgressView = _reusableSliderView.GetComponent<AppRepairProgressView>();
                appRepairProgressView.Configure(this);
                _reusableSliderView.GetOrAddComponent<AndroidBackDeselectBehaviour>();
                _reusableSliderView.SubscribeToViewEvents(this);
                _reusableSliderView.Show(); 
                
                if (_shouldDismiss)
                {
                    _reusableSliderView.Hide();
                }
            });
        }

        public void Dismiss()
        {
            _shouldDismiss = true;

            if (_reusableSliderView != null)
            {
                _reusableSliderView.Hide();
            }
        }

        public long TimeLeft
        {
            get { return _behavior.BoardProgressTimeLeft; }
        }

        public float RepairProgress
        {
            get { return _behavior.RepairProgress; }
        }

        public int ProratedFertilizeCost
        {
            get { return _behavior.ProratedFertilizeCost; }
        }

        public string ItemName
        {
            get { return _behavior.ItemName; }
        }

        public void OnCountdownComplete()
        {
            Dismiss();
        }

        public void OnFertilizeRepairClicked()
        {
            // Dismisses only when FertilizeRepair reports success; on false the slider stays up.
            if (_behavior.FertilizeRepair())
            {
                Dismiss();
            }
        }

        public void OnViewDismiss(UnityEngine.GameObject view)
        {            
            // Undoes the GetOrAddComponent in ShowView, which adds the component again on the next
            // show.
            _reusableSliderView.RemoveComponent<AndroidBackDeselectBehaviour>();
            _reusableSliderView.UnsubscribeToViewEvents(this);
            _reusableSliderView = null;
        }

        public void Configure(UnityEngine.MonoBehaviour data)
        {
            _behavior = (AppTimedOrderSetBehaviour) data;
        }
    }
}
