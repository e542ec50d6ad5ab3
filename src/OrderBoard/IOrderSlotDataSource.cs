using System.Collections.Generic;
using Belsavel.Rewards;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// What an order slot asks of the board that holds it, by slot id: its costs, whether it can be
    /// delivered, its cooldown and the loot of its last delivery.
    /// </summary>
    public interface IOrderSlotDataSource
    {
        int GetFavorCostToSpeedUpSlot(int slotId);

        int GetPartialCompleteFavorCost(int slotId);

        bool CanCompleteSlot(int slotId);

        bool CanPartialCompleteSlot(int slotId);

        /// <summary>
        /// Seconds until the slot is ready; zero or less once it is.
        /// </summary>
        long GetCooldownForSlot(int slotId);

        List<IReward> GetLootRewards(int slotId);
    }
}
