using Belsavel.Items;

namespace Belsavel.Game
{
    /// <summary>
    /// Defines APIs for UI and handlers that are required for timed order sets.
    /// For expansion implementation, implement delegation without error handling.
    /// </summary>
    public interface IAppTimedOrderSetRepairUI
    {
        /// <summary>
        /// True if expansion version or there is a hole in the shelf.
        /// </summary>
        bool NeedsParts { get;  }

        /// <summary>
        /// Holds information about broken repair parts. Null if there is no need for repair
        /// or for expansion version.
        /// </summary>
        ConstructablePartList PartsForRepair { get; }

        /// <summary>
        /// Cost to buy all necessary repair parts.
        /// </summary>
        int BuyAllPartsCost { get; }

        /// <summary>
        /// Cost to buy remaining parts. For expansion always 0.
        /// </summary>
        int BuyAllMissingPartsCost { get; }

        /// <summary>
        /// Returns true if all repair parts. Does nothing and returns false if there are enough parts in the storage.
        /// </summary>
        bool BuyAllRepairParts();

        /// <summary>
        /// Get back its shape by spending x ingredients.
        /// returns true if the use has enough ingredients to do this.
        /// </summary>
        bool RepairItem();
    }
}
