/*
 * Raises static events around wall placement: entered after the listeners' DidEnterGameMode,
 * leaving after their WillLeaveGameMode.
 */
using System;

namespace Belsavel.GameModes
{
    /// <summary>Placing walls: the camera's taps reach the walls only.</summary>
    public class WallEditMode : GameMode
    {
        public static event Action OnWallEditModeEntered = delegate {};
        public static event Action OnWallEditModeWillLeave = delegate {};

        protected override void OnDidEnter()
        {
            OnWallEditModeEntered();
        }

        /// <summary>
        /// Runs while this mode is still CurrentGameMode, so handlers of the event still find it
        /// active.
        /// </summary>
        protected override void OnWillLeave()
        {
            OnWallEditModeWillLeave();
        }
    }
}
