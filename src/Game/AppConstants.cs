using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// The game's constants, from the "AppConstants" key.
    /// </summary>
    public class AppConstants : GameContextModel<AppConstantsMessage, AppConstants>
    {
        /// <summary>
        /// The title of the game's local notifications.
        /// </summary>
        public string NotificationHeader
        {
            get { return Data.NotificationHeader; }
        }

        /// <summary>
        /// The first-time user experience's tutorial, played at start until the player completes it.
        /// </summary>
        public int FTUETutorialId
        {
            get { return Data.FTUETutorialId; }
        }

        /// <summary>
        /// The camera's lowest and highest height (its zoom limits).
        /// </summary>
        public float MinCameraZoom
        {
            get { return Data.MinCameraZoom; }
        }

        public float MaxCameraZoom
        {
            get { return Data.MaxCameraZoom; }
        }
    }
}
