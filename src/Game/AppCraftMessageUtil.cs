using System.Linq;

namespace Belsavel.Game
{
    /// <summary>
    /// Where the items the player crafts come from.
    /// </summary>
    public static class AppCraftMessageUtil
    {
        /// <summary>
        /// The appliances that cook the item: those of its appliance type. Null when no craft makes it
        /// or it is cooked on no appliance.
        /// </summary>
        public static AppItemMessage[] GetCraftSourceApplianceItems(int itemId)
        {
            AppItemMessage item = AppItemList.Instance.LoadById(itemId);
            if (item == null || !item.IsAppliance || AppCraftList.Instance.GetCraftsWithResult(itemId).Count == 0)
            {
                return null;
            }
            AppItemMessage[] appliances = AppItemList.Instance.GetApplianceItemsOfType((int)item.ApplianceItem.GetApplianceType());
            return appliances.Length == 0 ? null : appliances;
        }

        /// <summary>
        /// The first of the items that is bought with coins, not gems; null when all cost gems.
        /// </summary>
        public static AppItemMessage GetFirstNonFavorItem(AppItemMessage[] items)
        {
            return items.FirstOrDefault(item => item.CellBoardItem != null && item.CellBoardItem.IsCashItem());
        }
    }
}
