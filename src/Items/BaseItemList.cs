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
        /// The item with the id; null when there is none (or it is not a TItem).
        /// </summary>
        public TItem LoadById(int itemId)
        {
            ItemMessage item;
            return Data != null && Data.data.TryGetValue(itemId, out item) ? item as TItem : null;
        }

        /// <summary>
        /// The item with the id, as LoadById.
        /// </summary>
        public TItem this[int id]
        {
            get { return LoadById(id); }
        }

        /// <summary>
        /// There is an item with the id, and it is a TItem.
        /// </summary>
        public bool ContainsKey(int id)
        {
            return LoadById(id) != null;
        }
    }
}
