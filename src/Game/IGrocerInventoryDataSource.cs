using Belsavel.CellBoard;

namespace Belsavel.Game
{
    public interface IGrocerInventoryDataSource
    {
        /// <summary>
        /// CurrentShopIndex and LoadGrocerModel use the same shop index, bounded by
        /// NumberOfAvailableShops. Storage figures count grocer model units, for example 7 holding
        /// items out of a capacity of 10.
        /// </summary>
        int NumberOfAvailableShops { get; }
        int CurrentShopIndex { get; }
        bool ShouldShowCloseButton { get; }

        /// <summary>
        /// Used for calculating storage amounts of goods; used for determining Shopping Benefit Station presence.
        /// </summary>
        /// <returns>The total number of grocer model units within the presenting grocer.</returns>
        int GetStorageCapacity();

        /// <summary>
        /// Used to determine whether or not to show the "needs storage" indicator.
        /// </summary>
        bool IsStorageOverCapacity();

        /// <summary>
        /// Used for calculating whether or not to present the Shopping Benefit Station modal when opening the Grocer.
        /// </summary>
        /// <returns>The total number of grocer model units currently having items within the presenting grocer.</returns>
        int GetCurrentStorageCount();
        StorageCellBehaviour GetStorageCellBehaviour();
        GrocerElementInventoryModel LoadGrocerModel(int index);
    }
}
