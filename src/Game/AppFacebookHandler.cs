using Belsavel.Social;
using SocialSignIn;

namespace Belsavel.Game
{
    /// <summary>
    /// The app's side of the Facebook sign-in: starts the network's sign-in service and reports
    /// whether the player is signed in to SocialPlatformUtils.
    /// </summary>
    public class AppFacebookHandler
    {
        public const string kNetwork = "Facebook";

        private static AppFacebookHandler _instance;

        public static AppFacebookHandler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppFacebookHandler();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The signed-in player's Facebook account id, or null when not signed in.
        /// </summary>
        public string SignedInAccountId
        {
            get { return SocialSignInService.IsSignedIn ? SocialSignInService.AccountId : null; }
        }

        public void Initialize()
        {
            SocialSignInService.Initialize(HandleSignInServiceInitialized);
        }

        private void HandleSignInServiceInitialized()
        {
            SocialPlatformUtils.Instance.ReportAuthenticationState(kNetwork, SocialSignInService.IsSignedIn);
        }
    }
}
