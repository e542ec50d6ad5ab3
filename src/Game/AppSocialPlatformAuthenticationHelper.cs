using UnityEngine;
using Belsavel.Social;

namespace Belsavel.Game
{
    /// <summary>
    /// Logs each social network's sign-in state once it is known, for example "Facebook: not
    /// signed in".
    /// </summary>
    public class AppSocialPlatformAuthenticationHelper : ISocialPlatformAuthenticationHelper
    {
        public void OnAuthenticationStateKnown(string network, bool signedIn)
        {
            Debug.Log(network + ": " + (signedIn ? "signed in" : "not signed in"));
        }
    }
}
