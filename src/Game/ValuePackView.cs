/*
 * Shows the value pack purchase dialog. Configure keeps the controller and reads the current value
 * pack from the game context model to fill the discount, the original and discounted prices and
 * the saving text. Once the view begins showing, the controller builds the item views in the parts
 * container, and the buy button forwards to the controller's BuyValuePack.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class ValuePackView : MonoBehaviour, IConfigurable<ValuePackViewController>, 
        IViewEventSubscriber, IViewShowBeginSubscriber
    {
        [SerializeField]
        private FontController _dialogHeader;
        
        [SerializeField]
        private FontController _discountPercentageLabel;
        
        [SerializeField]
        private FontController _discountedPriceLabel;
        
        [SerializeField]
        private FontController _originalPriceLabel;
        
        [SerializeField]
        private RectTransform _partsContainer;
        
        [SerializeField]
        private FontController _savingAmountLabel;
        
        private ValuePackViewController _controller;
        
        private void Awake()
        {
            // Subscribing to the helper is what delivers OnViewShowBegin.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }
        
        private void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }
        
        public void Configure(ValuePackViewController controller)
        {
            _controller = controller;
            ValuePack pack = GameContextModel<ValuePackMessage, ValuePackManager>.Instance.ValuePack;
            // For example, a DiscountPercent of 30 appears as "30%".
            _discountPercentageLabel.text = pack.DiscountPercent.ToString() + "%";
            _originalPriceLabel.text = pack.OriginalPrice;
            _discountedPriceLabel.text = pack.DiscountedPrice;
            _savingAmountLabel.text = string.Format(AppSharedStrings.ValuePackPurchaseSaveAmountLabel, pack.SavingAmountPrice);
        }
        
        public void OnViewShowBegin(GameObject view)
        {
            // Relies on Configure having set _controller before the dialog starts showing.
            _controller.InitializeItemViews(_partsContainer);
        }
        
        public void OnBuyButtonPressed()
        {
            _controller.BuyValuePack();
        }
    }
}
