/*
 * Keeps the current ValuePack in step with the game context. When an update touches this model's
 * propertyName, it rebuilds the pack from the inherited Data, first requesting the store product
 * list if none is loaded. It raises ValuePackInfoChanged only when the product id changes.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.SafeStorage;
using Belsavel.Core.Utility;
using Belsavel.CellBoard;
using Belsavel.CurrencyShop;
using Belsavel.DisplayNotice;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;

namespace Belsavel.Game
{
    public class ValuePackManager : GameContextModel<ValuePackMessage, ValuePackManager>
    {
        /// <summary>
        /// Starts with an empty delegate so raising it without subscribers does not throw.
        /// </summary>
        public static event Action<ValuePack> ValuePackInfoChanged = delegate { };

        public ValuePack ValuePack { get; private set; }

        #region implement Singleton<ValuePackManager>
        private void Awake()
        {
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
        }

        protected override void OnDestroy()
        {
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
        }
        #endregion

        #region IGameContextModel implementation
        /// <summary>
        /// Requires a pack whose store product resolved, since ProductId is null otherwise.
        /// </summary>
        public override bool HasData()
        {
            return Data != null && ValuePack != null && ValuePack.ProductId != null;
        }
        #endregion

        private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            if (!updatedKeys.ContainsKey(propertyName))
            {
                return;
            }

            if (StoreProductManager.Instance.HasProducts())
            {
                UpdateValuePack();
            }
            else
            {
                // If the request ends through the second, empty callback, nothing is rebuilt and
                // the previous ValuePack stays.
                StoreProductManager.Instance.RequestStoreProductList((products) =>
                {
                    UpdateValuePack();
                }, () =>
                {
                });
            }
        }

        private void UpdateValuePack()
        {
            string productId = null == ValuePack ? null : ValuePack.ProductId;
            ValuePack = new ValuePack(Data);

            // Only a product id change is announced. For example, a rebuild with the same product
            // id but a new discount raises no event.
            if (productId != ValuePack.ProductId)
            {
                ValuePackInfoChanged(ValuePack);
            }
        }
    }
}
