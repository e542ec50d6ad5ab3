/*
 * Raises static events as the ground-tile mode starts and as it is about to end, for code that
 * holds no mode listener.
 */
using System;

namespace Belsavel.GameModes
{
    /// <summary>Placing ground tiles: the camera's taps reach the ground only.</summary>
    public class GroundEditMode : GameMode
    {
        /// <summary>
        /// The empty delegate lets both events be raised with no subscribers.
        /// </summary>
        public static event Action OnGroundEditModeEntered = delegate {};
        public static event Action OnGroundEditModeWillLeave = delegate {};

        protected override void OnDidEnter()
        {
            OnGroundEditModeEntered();
        }

        protected override void OnWillLeave()
        {
            // Raised before CurrentGameMode is cleared, so IsActive<GroundEditMode>() still holds
            // here.
            OnGroundEditModeWillLeave();
        }
    }
}
