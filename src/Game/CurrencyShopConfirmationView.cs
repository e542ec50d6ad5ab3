using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The "purchase complete" dialog of the currency shop: the package bought and what it gave.
    /// </summary>
    public class CurrencyShopConfirmationView : MonoBehaviour
    {
        [SerializeField]
        private Image _itemImage;

        [SerializeField]
        private FontController _amountLabel;

        private CurrencyShopConfirmationViewController _controller;

        public void Configure(CurrencyShopConfirmationViewController controller)
        {
            _controller = controller;
            _itemImage.AsyncLoadSprite(controller.ImagePath);
            _amountLabel.text = controller.Amount.ToString();
        }

        public void OnClosePressed()
        {
            _controller.Close();
        }
    }
}
