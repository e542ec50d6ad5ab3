/*
 * Displays the shared not-enough-currency dialog body and passes user actions to a delegate.
 * Configure fills the header, the body text and the descriptor and error visibility from a data
 * source, and keeps that source's delegate. Because it subscribes to its show/hide helper in
 * Awake, the start of showing calls the delegate's InitializeItemViews with the parts container.
 * The close and reload buttons forward to the same delegate, and ShowError reveals the error view.
 */
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    public class NotEnoughCurrencyView : MonoBehaviour, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        [SerializeField]
        private FontController _headerLabel;
        
        [SerializeField]
        private FontController _requiredActionLabel;
        
        [SerializeField]
        private RectTransform _partsContainer;
        
        [SerializeField]
        private GameObject _multiOptionDescriptor;
        
        [SerializeField]
        private GameObject _errorView;
        
        /// <summary>
        /// Set only in Configure, but used by show-begin, close and reload, so Configure has to run
        /// before the dialog starts showing.
        /// </summary>
        private INotEnoughCurrencyDelegate _notEnoughCurrencyDelegate;
        /// <summary>
        /// Public so the gem controller can read these values when it builds the purchase
        /// animation.
        /// </summary>
        public float purchaseAnimationMultiplier = 0.5f;
        public float purchaseAnimationDuration = 0.1f;
        
        private void Awake()
        {
            // Adds the helper if it is missing; subscribing to it is what delivers
            // OnViewShowBegin.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }
        
        private void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }
        
        public void Configure(INotEnoughCurrencyDataSource dataSource)
        {
            _headerLabel.text = dataSource.HeaderText;
            _requiredActionLabel.text = dataSource.RequiredActionText;
            _notEnoughCurrencyDelegate = dataSource.NotEnoughCurrencyDelegate;
            _multiOptionDescriptor.SetActive(dataSource.ShouldShowMultiOptionDescriptor);
            // Each Configure resets the error view to hidden; only ShowError turns it on.
            _errorView.SetActive(false);
        }

        public void OnViewShowBegin(GameObject view)
        {
            _notEnoughCurrencyDelegate.InitializeItemViews(_partsContainer);
        }

        public void OnClosePressed()
        {
            _notEnoughCurrencyDelegate.OnClosePressed();
        }

        public void ReloadItems()
        {
            _errorView.SetActive(false);
            // Makes the same request as show-begin, for example after a failed package fetch
            // turned the error view on.
            _notEnoughCurrencyDelegate.InitializeItemViews(_partsContainer);
            
        }

        public void ShowError()
        {
            _errorView.SetActive(true);
        }
    }
}
