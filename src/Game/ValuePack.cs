/*
 * Wraps one value pack message. At construction it builds an item wrapper for each entry and
 * resolves the current store product, plus the previous one if named, through StoreProductManager.
 * The price properties turn those products into display strings. When no formatted price exists
 * they fall back to the currency code followed by the raw price, and they return empty strings
 * when a product is missing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Belsavel.Core;
using Belsavel.CurrencyShop;
using Belsavel.Game.VirtualItems;
using Belsavel.Items;

namespace Belsavel.Game
{
    public class ValuePack
    {
        private ValuePackMessage _message;
        private List<IValuePackItem> _valuePackItems = new List<IValuePackItem>();

        /// <summary>
        /// Items and products are resolved only here, so later changes to the store product list
        /// are not picked up until a new ValuePack is built.
        /// </summary>
        public ValuePack(ValuePackMessage message)
        {
            _message = message;
            LoadValuePackItems(message);
            LoadStoreProducts(message);
        }

        public ReadOnlyCollection<IValuePackItem> ValuePackItems 
        {
            get
            {
                // A read-only wrapper over the internal list, not a copy.
                return _valuePackItems.AsReadOnly();
            }
        }

        public int EndTime 
        { 
            get 
            { 
                return _message.endTime;
            }
        }

        public int DiscountPercent 
        { 
            get 
            {
                return _message.discount;
            }
        }
            
        public string OriginalPrice
        {
            get
            {
                if (null == OldStoreProduct)
                {
                    return string.Empty;
                }

                if (!string.IsNullOrEmpty(OldStoreProduct.FormattedPrice))
                {
                    return OldStoreProduct.FormattedPrice;
                }

                return OldStoreProduct.CurrencyCode + OldStoreProduct.Price;
            }
        }

        public IStoreProduct StoreProduct { get; private set; }

        /// <summary>
        /// Null when no store product was resolved; ValuePackManager.HasData treats that as having
        /// no usable pack.
        /// </summary>
        public string ProductId 
        { 
            get 
            { 
                if (null == StoreProduct)
                {
                    return null;
                }

                return StoreProduct.ProductId; 
            }
        }

        public IStoreProduct OldStoreProduct { get; private set; }

        public string DiscountedPrice
        {
            get
            {
                if (null == StoreProduct)
                {
                    return string.Empty;
                }

                if (!string.IsNullOrEmpty(StoreProduct.FormattedPrice))
                {
                    return StoreProduct.FormattedPrice;
                }

                return StoreProduct.CurrencyCode + StoreProduct.Price;
            }
        }
            
        public string SavingAmountPrice
        {
            get
            {
                if (null == OldStoreProduct || null == StoreProduct)
                {
                    return string.Empty;
                }

                // The price difference is truncated toward zero and prefixed with the current
                // product's currency code. For example, 10.00 and 4.50 differ by 5.5 and show as
                // the code followed by 5.
                int val = (int)(OldStoreProduct.NumericPrice - StoreProduct.NumericPrice);
                return StoreProduct.CurrencyCode + val.ToString();
            }
        }

        public string IconImage 
        { 
            get 
            { 
                if (string.IsNullOrEmpty(_message.iconImage))
                {
                    return string.Empty;
                }
                else
                {
                    return _message.iconImage;
                }
            }
        }

        private void LoadValuePackItems(ValuePackMessage message)
        {
            IEnumerator<ValuePackItemMessage> enumerator = message.valuePackItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ValuePackItem valuePackItem = new ValuePackItem(enumerator.Current);
                _valuePackItems.Add(valuePackItem);
            }
        }
            
        private void LoadStoreProducts(ValuePackMessage message)
        {
            StoreProduct = StoreProductManager.Instance.ProductForProductId(message.productId);

            // Looked up only when an old product id is given. Otherwise OldStoreProduct stays
            // null, and OriginalPrice and SavingAmountPrice return empty strings.
            if (!string.IsNullOrEmpty(message.oldProductId))
            {
                OldStoreProduct = StoreProductManager.Instance.ProductForProductId(message.oldProductId);
            }
        }
    }
}
