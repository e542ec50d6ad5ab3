using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// One package cell of a currency shop: the package's image, what it gives, its bonus and
    /// price, and a buy button that is off while a purchase is pending.
    /// </summary>
    public class CurrencyShopItemView : MonoBehaviour
    {
        private const string kGemIcon = "icon_gem_small.png";
        private const string kCoinIcon = "icon_coin_small.png";

        [SerializeField]
        private Image _itemImage;

        [SerializeField]
        private Image _currencyImage;

        [SerializeField]
        private FontController _rewardLabel;

        [SerializeField]
        private FontController _bonusLabel;

        [SerializeField]
        private FontController _priceLabel;

        [SerializeField]
        private Button _buyButton;

        private CurrencyShopItemViewController _controller;

        public void Configure(CurrencyShopItemViewController controller)
        {
            _controller = controller;
            _itemImage.AsyncLoadSprite(controller.ImagePath);
            _currencyImage.AsyncLoadSprite(controller.IsGem ? kGemIcon : kCoinIcon);
            _rewardLabel.text = controller.RewardAmount.ToString();
            // A package that gives nothing beyond the first package's rate shows no bonus.
            _bonusLabel.gameObject.SetActive(controller.BonusAmount > 0);
            _bonusLabel.text = "+" + controller.BonusAmount;
            _priceLabel.text = controller.PriceString;
            _buyButton.interactable = !controller.IsPurchasePending;
        }

        public void OnBuyPressed()
        {
            _controller.OnBuyPressed();
        }
    }
}
