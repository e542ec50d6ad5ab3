using System.Collections.Generic;
using System.Linq;
using Belsavel.Crafting;

namespace Belsavel.Game
{
    /// <summary>
    /// The crafts cooked on each kind of appliance: those whose product is made on it (the product
    /// item's appliance type).
    /// </summary>
    public class ApplianceCraftList : Singleton<ApplianceCraftList>
    {
        /// <summary>
        /// The visible crafts of the appliance type, by craft id.
        /// </summary>
        public List<AppCraftMessage> GetCraftListForApplianceType(ApplianceType applianceType)
        {
            CraftDictionaryMessage crafts = AppCraftList.Instance.Data;
            return crafts.data.Values.OfType<AppCraftMessage>().Where(craft =>
            {
                AppItemMessage product = craft.GetProductItemMessage();
                return !craft.isHidden && product != null && product.IsAppliance && product.ApplianceItem.GetApplianceType() == applianceType;
            }).OrderBy(craft => craft.BaseCraft.craftId).ToList();
        }
    }
}
