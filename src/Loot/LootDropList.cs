using Belsavel.Core;

namespace Belsavel.Loot
{
    /// <summary>
    /// The loot drops, from the "LootDrop" key.
    /// </summary>
    public class LootDropList : GameContextModel<LootDropDictionaryMessage, LootDropList>
    {
    }
}
