/*
 * Fills one value pack item cell: it starts loading the item's sprite asynchronously and shows the
 * amount prefixed with "x" and the item name.
 */
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;
using Belsavel.Currency;
using Belsavel.S8Debug;

namespace Belsavel.Game
{
    public class ValuePackItemView : MonoBehaviour, IConfigurable<IValuePackItem>
    {
        [SerializeField]
        private UnityEngine.UI.Image _itemImage;
        
        [SerializeField]
        private FontController _itemAmount;
        
        [SerializeField]
        private FontController _itemName;
        
        public void Configure(IValuePackItem packItem)
        {
            _itemImage.AsyncLoadSprite(packItem.Image, null);
            // For example, an amount of 3 appears as "x3".
            _itemAmount.text = string.Format("x{0}", packItem.Amount.ToString());
            _itemName.text = packItem.Name;
        }
    }
}
