using System;
using SocialSignIn;
using UnityEngine;

namespace Belsavel.Social
{
    /// <summary>
    /// The player's sign-in to the social network through its sign-in service. A login that goes
    /// through raises OnLoginSuccess; a refused one is logged and raises nothing.
    /// </summary>
    public class FacebookManager : Singleton<FacebookManager>
    {
        public static event Action OnLoginSuccess = delegate { };
        public static event Action OnLogoutSuccess = delegate { };

        public bool IsConnected()
        {
            return SocialSignInService.IsSignedIn;
        }

        public void Login()
        {
            SocialSignInService.SignIn(() => OnLoginSuccess(), error => Debug.LogError("Facebook login failed: " + error));
        }

        /// <summary>
        /// True while the player's data shows they have not had the initial login bonus.
        /// </summary>
        public bool ShouldAwardLoginIncentive()
        {
            FacebookUserInfoMessage userInfo = FacebookUserInfo.Instance.Data;
            return userInfo != null && !userInfo.receivedInitialLoginBonus;
        }
    }
}
