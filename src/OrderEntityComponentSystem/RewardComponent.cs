using Belsavel.EntityComponentSystem;

namespace Belsavel.OrderEntityComponentSystem
{
    /// <summary>
    /// The reward of an order entity: the loot entry its drops are chosen from.
    /// </summary>
    public class RewardComponent : S8Component<RewardComponentMessage>
    {
        public string LootEntryKey
        {
            get { return Message.lootEntryKey; }
        }
    }
}
