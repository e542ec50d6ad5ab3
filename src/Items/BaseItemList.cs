using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;

namespace Belsavel.Items
{
    /// <summary>
    /// A model of the item dictionary that sees its items as TItem.
    /// </summary>
    public class BaseItemList<TItem, TSelf> : GameContextModel<ItemDictionaryMessage, TSelf>
        where TItem : class
        where TSelf : BaseItemList<TItem, TSelf>
    {
        public IEnumerable<TItem> Items
        {
            get { return Data.data.Values.OfType<TItem>(); }
        }

        /// <summary>
        /// The item with the id, which must be there (KeyNotFoundException otherwise).
        /// </summary>
        public TItem this[int itemId]
        {
            get { return Data.data[itemId] as TItem; }
        }

        public bool ContainsKey(int itemId)
        {
            return Data != null && Data.data.ContainsKey(itemId);
        }

        /// <summary>
        /// The item with the id; null when there is none (or it is not a TItem).
        /// </summary>
        public TItem LoadById(int itemId)
        {
            ItemMessage item;
            return Data != null && Data.data.TryGetValue(itemId, out item) ? item as TItem : null;
        }
    }
}
