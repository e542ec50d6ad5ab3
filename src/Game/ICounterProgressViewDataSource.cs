using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// An interface for views presenting information about Counter items within a CounterCellBehavior.
    /// Null checks for all methods should occur before calling.
    /// </summary>
    public interface ICounterProgressViewDataSource
    {
        string ItemThumbnail { get; }
        string ItemName { get; }
        int ItemCount { get; }
        int FertilizeCost { get; }
        int QuickServeCost { get; }

        /// <summary>
        /// The three handlers answer the sell, quick serve and discard buttons. The data source
        /// carries out each action.
        /// </summary>
        void OnSellTapped();
        void OnQuickserveTapped();
        void OnDiscardTapped();
    }
}
