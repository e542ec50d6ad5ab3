using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// An interface for views confirming the discard action for a CounterCellBehavior.
    /// Null checks for all methods should occur before calling.
    /// </summary>
    public interface ICounterConfirmDiscardViewDataSource
    {
        /// <summary>
        /// Read-only display data. The view cannot change anything through this interface.
        /// </summary>
        string ItemThumbnail { get; }
        string ItemName { get; }
        int ItemCount { get; }
    }
}
