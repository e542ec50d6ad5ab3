/*
 * Popup view for a timed order set that shows whatever an ITimedOrderSetDataSource reports and
 * hands button presses back to it. Configure must run before the other members, because they all
 * read _dataSource. Configure sets which buttons, overlay and timer are visible and fills in the
 * labels. It then picks an animator trigger and a countdown: the remaining cooldown when the set
 * is ready and on cooldown, or the time left before expiry when the set is ready and not expired.
 * Countdown completion goes back to the data source, which reconfigures the view. Awake registers
 * with a ViewShowHideHelper, so OnViewShowBegin re-presents the items and reward cells each time
 * the view is shown.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class TimedOrderSetView : MonoBehaviour, IConfigurable<ITimedOrderSetDataSource>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        /// <summary>
        /// Trigger names sent through _adapter.SetTrigger. The OnCooldown trigger also fires on
        /// expiry and when orders are sent, not only when a cooldown starts.
        /// </summary>
        const string kOnCooldownState = "OnCooldown";
        const string kCooldownComplete = "CooldownComplete";


        /// <summary>
        /// Assigned only by Configure and null until then.
        /// </summary>
        private ITimedOrderSetDataSource _dataSource;
        [SerializeField] private TimedOrderSetItemCollectionView _itemCollectionView;
        [SerializeField] private GameObject _refreshButton;
        [SerializeField] private GameObject _deliverButton;
        [SerializeField] private GameObject _buyAllButton;
        [SerializeField] private GameObject _speedUpCooldown;
        [SerializeField] private UnityEngine.UI.Image _guideImage;
        [SerializeField] private FontController _guideBodyLabel;
        [SerializeField] private FontController _headerLabel;
        [SerializeField] private CountdownLabel _countdownLabel;
        [SerializeField] private FontController _buyAllButtonLabel;
        [SerializeField] private GameObject _rewardContainer;
        [SerializeField] private GameObject _timerContainer;
        [SerializeField] private GameObject _cooldownOverlay;
        [SerializeField] private FontController _cooldownDescriptionLabel;
        [SerializeField] private FontController _cooldownCostLabel;
        [SerializeField] private AnimatorStateMachineAdapter _adapter;




        #region Unity Lifecycle Methods

        void Awake()
        {
            // GetRequiredComponent needs the helper on the same GameObject. Subscribing here is
            // what makes the helper call OnViewShowBegin.
            this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
        }

        void OnDestroy()
        {
            // Mirrors Awake, so the helper keeps no reference to a destroyed view.
            this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        #endregion

        public void Configure(ITimedOrderSetDataSource dataSource)
        {
            _dataSource = dataSource;

            // In the controller, OnCooldown also requires cooldown time left above zero, so a
            // finished cooldown hides the speed-up control.
            _speedUpCooldown.SetActive(_dataSource.OnCooldown);
            _cooldownOverlay.SetActive(_dataSource.ShouldShowCooldownOverlay);
            _timerContainer.SetActive(_dataSource.ShouldShowTimerContainer);

            _headerLabel.text = _dataSource.HeaderLabel;
            _cooldownDescriptionLabel.text = _dataSource.CooldownDescription;

            RefreshPurchaseButtons();

            // A set that is not ready, or is ready but expired, gets no trigger and no countdown
            // set up here.
            if (_dataSource.IsOrderSetReady)
            {
                if (_dataSource.OnCooldown)
                {
                    // The per-tick callback rewrites the speed-up cost label on each update, and
                    // completion asks the data source to refresh.
                    _adapter.SetTrigger(kOnCooldownState);
                    _countdownLabel.SetupCountdown(
                        _dataSource.CooldownTimeLeft,
                        TimeUtils.FormatInHMS,
                        HandleCooldownUpdate,
                        HandleCooldownComplete);
                    
                }
                else if(!_dataSource.IsExpired)
                {
                    // Counts down TimeLeft with no per-tick callback, and reaching zero runs
                    // HandleExpireComplete.
                    _adapter.SetTrigger(kCooldownComplete);
                    _countdownLabel.SetupCountdown(
                        _dataSource.TimeLeft,
                        TimeUtils.FormatInHMS,
                        null,
                        HandleExpireComplete);
                }
            }


            // Runs last, after visibility, labels and countdown have been applied.
            RefreshCollectionItems();
        }

        /// <summary>
        /// Public because the controller calls it after a single order is bought, in place of a
        /// full reconfigure.
        /// </summary>
        public void RefreshPurchaseButtons()
        {
            _deliverButton.SetActive(_dataSource.IsDeliverable);
            _buyAllButton.SetActive(_dataSource.CanBuyAll);
            // Formatting with {0} gives the plain text of the int cost, so 25 becomes "25".
            _buyAllButtonLabel.text = string.Format("{0}", _dataSource.BuyAllFavorCost);
        }

        void HandleCooldownUpdate(long remaining)
        {
            // The remaining argument is unused, and the cost is read again from the data source on
            // every tick.
            _cooldownCostLabel.text = string.Format("{0}", _dataSource.FavorCostToSpeedUpCooldown);
        }

        void HandleCooldownComplete()
        {
            _dataSource.HandleCooldownComplete();
        }

        void HandleExpireComplete()
        {
            // Switches the animation to the cooldown state before the data source refreshes and
            // reconfigures the view.
            _adapter.SetTrigger(kOnCooldownState);
            _dataSource.HandleExpireComplete();
        }

        public void OnViewShowBegin(GameObject view)
        {
            // A reused popup reloads item and reward cells every time it starts to show, so it
            // reflects current data.
            RefreshCollectionItems();
            RefreshRewardIconCells();
        }

        void RefreshCollectionItems()
        {
            _dataSource.PresentItemCollectionView(_itemCollectionView);
        }

        public void RefreshRewardIconCells()
        {
            _dataSource.PresentRewardCells(_rewardContainer);
        }        

        public void OnClosePressed()
        {
            _dataSource.ClosePressed();
        }

        public void OnSeePrizesPressed()
        {
            _dataSource.ShowPrizes();
        }

        public void OnBuyAllPressed()
        {
            _dataSource.BuyAll();
        }

        public void OnSendOrdersPressed()
        {
            // Stops the running countdown before switching to the cooldown animation and passing
            // control to the data source.
            _countdownLabel.StopCountdown();
            _adapter.SetTrigger(kOnCooldownState);
            _dataSource.SendOrders();
        }

        public void OnUpgradePressed()
        {
            _dataSource.Upgrade();
        }

        public void OnRefreshOrdersPressed()
        {
            _dataSource.RefreshOrders();

        }
        public void OnInfoPressed()
        {
            _dataSource.ShowInfo();
            
        }

        public void OnSpeedUpCooldownPressed()
        {
            _dataSource.SpeedUpCooldown();
        }
    }   
}
