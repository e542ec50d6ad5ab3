using Belsavel.Core;
using System.Collections.Generic;

namespace Belsavel.Game
{
    /// <summary>
    /// Defines APIs for a single timed order, individual orders in the timed order set.
    /// </summary>
    public interface IAppTimedOrder
    {
        /// <summary>
        /// Returns true if the order is fulfilled. This information is provided by the server.
        /// </summary>
        bool IsFulfilled { get; }

        /// <summary>
        /// Returns a list of item requirements.
        /// If expansion version of this class is implemented, this returns empty list.
        /// </summary>
        List<ItemRequirement> GetRequirements();

        /// <summary>
        /// Returns a random item requirement in the map.
        /// Called when a CS interacts with the item.
        /// </summary>
        ItemRequirement GetAnyRequirement();

        /// <summary>
        /// Key is the string passed to per-order calls on IAppTimedOrderSetUI, such as
        /// CompleteOrderWithFavor and GetFavorSpeedupCostForOrder.
        /// </summary>
        string Key { get; }
    }
}
