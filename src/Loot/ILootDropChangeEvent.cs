using UnityEngine;

namespace Belsavel.Loot
{
    /// <summary>
    /// A change event that drops loot: the hash prefix names the drop, the position is where the
    /// loot appears.
    /// </summary>
    public interface ILootDropChangeEvent
    {
        string LootHashPrefix();

        string EventName();

        Vector3 DropPosition();
    }
}
