using System;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Puts an item's prefab, "item_ITEMID.prefab", on this object through its PrefabLoader. An item
    /// without a prefab gets the loader's placeholder, so the callback always receives an object.
    /// </summary>
    public class ItemInstantiator : MonoBehaviour
    {
        private const string kItemPrefabFormat = "item_{0}";

        public void InstantiateItem(int itemId, Action<GameObject> callback)
        {
            PrefabLoader.InstantiateOnObject(gameObject, string.Format(kItemPrefabFormat, itemId), callback);
        }
    }
}
