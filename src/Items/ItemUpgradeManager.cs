using System.Collections.Generic;
using Belsavel.Core;

namespace Belsavel.Items
{
    /// <summary>
    /// Follows the upgrade chains of the items ("Items" key): each item names in
    /// CellBoardItem.upgradeItemId the item it upgrades into. The first item of a chain, which no
    /// other item upgrades into, is the base item of every item of the chain.
    /// </summary>
    public class ItemUpgradeManager : Singleton<ItemUpgradeManager>
    {
        /// <summary>
        /// The id of the base item of itemId's chain; itemId itself for an item that is no upgrade.
        /// </summary>
        public int BaseItemId(int itemId)
        {
            Dictionary<int, ItemMessage> items = Items;
            int baseItemId = itemId;
            // A chain is at most as long as the item list, which also stops a looping chain.
            for (int steps = 0; steps < items.Count; ++steps)
            {
                int previousItemId = PreviousLevelItemId(items, baseItemId);
                if (previousItemId == 0)
                {
                    break;
                }
                baseItemId = previousItemId;
            }
            return baseItemId;
        }

        /// <summary>
        /// The base item of itemId's chain; null when it is not in the item list.
        /// </summary>
        public ItemMessage BaseItem(int itemId)
        {
            return LoadById(BaseItemId(itemId));
        }

        /// <summary>
        /// The item that itemId upgrades into; null at the last level of its chain.
        /// </summary>
        public ItemMessage NextLevelItem(int itemId)
        {
            ItemMessage item = LoadById(itemId);
            if (item == null || item.CellBoardItem == null || item.CellBoardItem.upgradeItemId == 0)
            {
                return null;
            }
            return LoadById(item.CellBoardItem.upgradeItemId);
        }

        private static Dictionary<int, ItemMessage> Items
        {
            get
            {
                ItemDictionaryMessage data = GameContextModel<ItemDictionaryMessage, ItemList>.Instance.Data;
                return data == null ? new Dictionary<int, ItemMessage>() : data.data;
            }
        }

        private static ItemMessage LoadById(int itemId)
        {
            ItemMessage item;
            return Items.TryGetValue(itemId, out item) ? item : null;
        }

        private static int PreviousLevelItemId(Dictionary<int, ItemMessage> items, int itemId)
        {
            foreach (ItemMessage item in items.Values)
            {
                if (item.CellBoardItem != null && item.CellBoardItem.upgradeItemId == itemId)
                {
                    return item.BaseItem.itemId;
                }
            }
            return 0;
        }
    }
}
