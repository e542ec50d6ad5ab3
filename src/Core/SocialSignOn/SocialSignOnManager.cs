using System;

namespace Belsavel.Core.SocialSignOn
{
    /// <summary>
    /// Signing on to the game with a social account. It holds the app's view that lets the player
    /// choose between game users when the account belongs to another one than this device's, and
    /// the event raised before the game switches to another user.
    /// </summary>
    public class SocialSignOnManager
    {
        /// <summary>
        /// Gets the profile the player picked.
        /// </summary>
        public delegate void SelectUserProfileCallback(ISocialUserProfile selectedProfile);

        public static event Action OnWillSwitchUser = delegate { };

        private static SocialSignOnManager _instance;

        private IConflictingSocialUserViewController _conflictingSocialUserViewController;

        public static SocialSignOnManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SocialSignOnManager();
                }
                return _instance;
            }
        }

        public void SetConflictingSocialUserViewController(IConflictingSocialUserViewController viewController)
        {
            _conflictingSocialUserViewController = viewController;
        }
    }
}
