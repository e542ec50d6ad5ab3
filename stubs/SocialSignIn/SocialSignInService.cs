// Stand-in for the social network's sign-in service (the Facebook login SDK). There is no network
// here and no session kept from an earlier sign-in, so the player is never signed in: the service
// starts, then reports "not signed in". A sign-in could not reach the network and would be refused.
using System;

namespace SocialSignIn
{
    public static class SocialSignInService
    {
        /// <summary>Starts the service; onInitialized runs once it is ready to tell the sign-in state.</summary>
        public static void Initialize(Action onInitialized) { onInitialized(); }

        public static bool IsSignedIn { get { return false; } }

        /// <summary>The signed-in player's account id on the network; null when not signed in.</summary>
        public static string AccountId { get { return null; } }
    }
}
