using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.CurrencyShop;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Controls one package cell of a currency shop. The cell's prefab is loaded under the parent
    /// when presented; a buy press is handed to the shop's delegate with the cell's index.
    /// </summary>
    public class CurrencyShopItemViewController : IPoolableViewController
    {
        private readonly GameObject _parentObject;
        private readonly ICurrencyShopItemDataSource _dataSource;
        private readonly ICurrencyShopDelegate _shopDelegate;
        private readonly ICurrencyShopItem _item;
        private readonly string _prefabName;
        private readonly int _index;
        private readonly Action _onViewLoaded;
        private CurrencyShopItemView _view;

        /// <summary>
        /// isGem tells whether the package gives gems (else coins); onViewLoaded, if given, runs once
        /// the cell's view has loaded.
        /// </summary>
        public CurrencyShopItemViewController(GameObject parentObject, ICurrencyShopItemDataSource dataSource,
                                              ICurrencyShopDelegate shopDelegate, ICurrencyShopItem item, string prefabName,
                                              bool isGem, int index, Action onViewLoaded)
        {
            _parentObject = parentObject;
            _dataSource = dataSource;
            _shopDelegate = shopDelegate;
            _item = item;
            _prefabName = prefabName;
            IsGem = isGem;
            _index = index;
            _onViewLoaded = onViewLoaded;
        }

        public bool IsGem { get; private set; }

        public bool IsPurchasePending { get; private set; }

        public string ImagePath
        {
            get { return _item.Image; }
        }

        public int RewardAmount
        {
            get { return _item.RewardAmount; }
        }

        public int BonusAmount
        {
            get { return _dataSource.BonusAmount(_index); }
        }

        public string PriceString
        {
            get { return _item.PriceString; }
        }

        /// <summary>
        /// Where the cell is on screen (its parent's position until its view has loaded): the
        /// start of the currency flying to the HUD after a purchase.
        /// </summary>
        public Vector3 ItemViewCenterPosition
        {
            get { return _view != null ? _view.transform.position : _parentObject.transform.position; }
        }

        public void Present()
        {
            PrefabLoader.InstantiateOnObject(_parentObject, _prefabName, (GameObject obj) =>
            {
                // Named by its index, so that each cell can be found by name (the host's press).
                obj.name = _prefabName + "_" + _index;
                _view = obj.GetComponent<CurrencyShopItemView>();
                Refresh();
                if (_onViewLoaded != null)
                {
                    _onViewLoaded();
                }
            });
        }

        public void Refresh()
        {
            if (_view != null)
            {
                _view.Configure(this);
            }
        }

        public void Dismiss()
        {
            if (_view != null)
            {
                GameObject.Destroy(_view.gameObject);
                _view = null;
            }
        }

        public void HandlePurchasePending()
        {
            IsPurchasePending = true;
            Refresh();
        }

        public void HandlePurchaseComplete()
        {
            IsPurchasePending = false;
            Refresh();
        }

        /// <summary>
        /// Ignored while a purchase is pending.
        /// </summary>
        public void OnBuyPressed()
        {
            if (!IsPurchasePending)
            {
                _shopDelegate.OnPurchasePressed(_item, _index);
            }
        }
    }
}
