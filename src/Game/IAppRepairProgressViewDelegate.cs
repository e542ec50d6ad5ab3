using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// TimeLeft is a long and may be negative. A countdown display must handle values below zero,
    /// such as -5, instead of assuming it stops at zero.
    /// </summary>
    public interface IAppRepairProgressViewDelegate
    {
        /// <summary>
        /// Time remaining for upgrade completion, negative number indicates upgrade is taking too long, show special menu
        /// </summary>
        long TimeLeft { get; }

        /// <summary>
        /// For labels
        /// </summary>
        string ItemName { get; }

        /// <summary>
        /// For display onscreen, calculate interpolated fertilizer cost
        /// </summary>
        int ProratedFertilizeCost { get; }

        float RepairProgress { get; }

        /// <summary>
        /// Some animation, sound, and finishing up ui
        /// </summary>
        void OnCountdownComplete();

        /// <summary>
        /// Do proper fertilization stuff including: consuming fertilizer and speeding up timer
        /// </summary>
        void OnFertilizeRepairClicked();
    }
}
