using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Crafting;

namespace Belsavel.Game
{
    /// <summary>
    /// The game's crafts (recipes), from the "Crafts" key.
    /// </summary>
    public class AppCraftList : GameContextModel<CraftDictionaryMessage, AppCraftList>
    {
        /// <summary>
        /// The craft with the id; null when there is none.
        /// </summary>
        public AppCraftMessage LoadById(int craftId)
        {
            CraftMessage craft;
            return Data != null && Data.data.TryGetValue(craftId, out craft) ? craft as AppCraftMessage : null;
        }

        /// <summary>
        /// The crafts that make the item; empty before the data has arrived.
        /// </summary>
        public List<AppCraftMessage> GetCraftsWithResult(int itemId)
        {
            var crafts = new List<AppCraftMessage>();
            if (Data == null)
            {
                return crafts;
            }
            foreach (CraftMessage craft in Data.data.Values)
            {
                var appCraft = craft as AppCraftMessage;
                if (appCraft != null && appCraft.BaseCraft != null && appCraft.BaseCraft.product != null && appCraft.BaseCraft.product.itemId == itemId)
                {
                    crafts.Add(appCraft);
                }
            }
            return crafts;
        }
    }
}
