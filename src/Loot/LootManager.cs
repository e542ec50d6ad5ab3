using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Loot
{
    /// <summary>
    /// Hands out loot: it reads the loot drops, from the "LootDrop" key (system data, served from
    /// what is kept), and makes the handlers of dropped loot with the factory that the app sets.
    /// </summary>
    public class LootManager : GameContextModel<LootDropDictionaryMessage, LootManager>
    {
        private const string kLootDropKey = "LootDrop";

        public LootDropHandlerFactory lootDropHandlerFactory;

        public override void InitGameContextModel(GameContextController gc)
        {
            InitGameContextModel(gc, kLootDropKey, CacheDataType.System, true);
        }

        /// <summary>
        /// Adds to results the drops that the loot entry gives for that hash; none before the data
        /// has arrived.
        /// </summary>
        public void SelectLootForLootEntry(string lootEntryKey, string hash, List<ILootDrop> results)
        {
            if (Data != null)
            {
                Data.SelectLoot(lootEntryKey, hash, results);
            }
        }
    }
}
