using Belsavel.Core;

namespace Belsavel.Loot
{
    /// <summary>
    /// The loot of the items, from the "ItemLoot" key.
    /// </summary>
    public class ItemLootList : GameContextModel<ItemLootDictionaryMessage, ItemLootList>
    {
    }
}
