using System;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The item shown on a cell: loads the item's prefab (ItemInstantiator) under this object and
    /// raises CellItemLoaded once it is there. Loading another item replaces the one shown.
    /// </summary>
    public class CellItem : MonoBehaviour
    {
        public event Action CellItemLoaded = delegate { };

        public int ItemId { get; private set; }

        /// <summary>
        /// The item's data; null for an item the item list does not know.
        /// </summary>
        public ItemMessage ItemInfo { get; private set; }

        /// <summary>
        /// The item's object once loaded, else null.
        /// </summary>
        public GameObject LoadedItem { get; private set; }

        public void LoadItem(int itemId)
        {
            ItemId = itemId;
            ItemInfo = CellBoardItemList.Instance.LoadById(itemId) as ItemMessage;
            if (LoadedItem != null)
            {
                Destroy(LoadedItem);
                LoadedItem = null;
            }
            gameObject.GetOrAddComponent<ItemInstantiator>().InstantiateItem(itemId, loaded =>
            {
                // A load overtaken by another item's load is dropped.
                if (itemId != ItemId)
                {
                    Destroy(loaded);
                    return;
                }
                LoadedItem = loaded;
                CellItemLoaded();
            });
        }
    }
}
