using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// One ingredient of the grocer's grid: its picture, name, price, the stock left of the shop's
    /// stock and how many are stored. An unlocked ingredient offers the buy button while stock is
    /// left and its level is reached, the restock button with its gem price once none is left; a
    /// locked one offers its unlock with its coin, gem and food list prices.
    /// </summary>
    public class GrocerElementCollectionItemView : MonoBehaviour, IConfigurable<GrocerElementCollectionItemViewData>, ICollectionViewElement
    {
        [SerializeField] private Image _itemImage;
        [SerializeField] private FontController _nameLabel;
        [SerializeField] private FontController _priceLabel;
        [SerializeField] private FontController _stockLabel;
        [SerializeField] private FontController _ownedLabel;
        [SerializeField] private GameObject _buyButton;
        [SerializeField] private GameObject _restockButton;
        [SerializeField] private FontController _restockCostLabel;
        [SerializeField] private GameObject _lockedContainer;
        [SerializeField] private FontController _unlockCoinsLabel;
        [SerializeField] private FontController _unlockGemsLabel;
        [SerializeField] private FontController _unlockFoodLabel;

        private GrocerElementCollectionItemViewData _data;

        public int Index { get; set; }

        public void Configure(GrocerElementCollectionItemViewData data)
        {
            _data = data;
            GrocerItem item = data.controller.GetElementData(Index);
            int stockLeft = Math.Max(0, data.maxStock - item.InventoryUsed);
            _itemImage.AsyncLoadSprite(item.Thumbnail);
            _nameLabel.text = item.name;
            _priceLabel.text = item.Cost.ToString();
            _stockLabel.text = stockLeft + "/" + data.maxStock;
            _ownedLabel.text = data.quantityOwned.ToString();
            _buyButton.SetActive(data.isUnlocked && stockLeft > 0 && item.MinLevel <= UserInfo.Instance.Level);
            _restockButton.SetActive(data.isUnlocked && stockLeft == 0);
            _restockCostLabel.text = item.GetRestockingCost(data.maxStock).ToString();
            _lockedContainer.SetActive(!data.isUnlocked);
            _unlockCoinsLabel.text = item.UnlockCost.ToString();
            _unlockGemsLabel.text = item.UnlockFavorCost.ToString();
            _unlockFoodLabel.text = item.UnlockFoodCost.ToString();
        }

        public void OnBuyTapped()
        {
            _data.controller.OnPurchaseItemBuy(Index);
        }

        public void OnRestockTapped()
        {
            _data.controller.OnPurchaseItemRestock(Index);
        }

        public void OnUnlockTapped()
        {
            _data.controller.OnPurchaseItemUnlock(Index);
        }
    }
}
