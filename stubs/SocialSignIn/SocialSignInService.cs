// Stand-in for the social network's sign-in service (the Facebook login SDK) and its friend and
// request calls. There is no network here and no session kept from an earlier sign-in, so the
// player is never signed in: the service starts, then reports "not signed in", and a sign-in is
// refused with a network error. Only a test's own AcceptSignIn lets the next sign-in through; the
// test then fills InvitableFriends and Requests, the network's side.
using System;
using System.Collections.Generic;

namespace SocialSignIn
{
    public static class SocialSignInService
    {
        private const string kNotSignedIn = "not signed in";

        private static string _acceptedAccountId;
        private static string _accountId;
        private static int _requestCount;

        /// <summary>The signed-in player's friends who can be invited to the game.</summary>
        public static readonly List<SocialFriend> InvitableFriends = new List<SocialFriend>();

        /// <summary>The app requests on the network, sent by and to any player.</summary>
        public static readonly List<SocialRequest> Requests = new List<SocialRequest>();

        /// <summary>Starts the service with no session; onInitialized runs once it is ready to tell the sign-in state.</summary>
        public static void Initialize(Action onInitialized)
        {
            _accountId = null;
            onInitialized();
        }

        public static bool IsSignedIn { get { return _accountId != null; } }

        /// <summary>The signed-in player's account id on the network; null when not signed in.</summary>
        public static string AccountId { get { return _accountId; } }

        /// <summary>A test's own call: the next sign-ins succeed as accountId (null refuses them again).</summary>
        public static void AcceptSignIn(string accountId)
        {
            _acceptedAccountId = accountId;
        }

        public static void SignIn(Action onSignedIn, Action<string> onError)
        {
            if (_acceptedAccountId == null)
            {
                onError("network error: the device is offline");
                return;
            }
            _accountId = _acceptedAccountId;
            onSignedIn();
        }

        public static void RequestInvitableFriends(Action<List<SocialFriend>> onFriends, Action<string> onError)
        {
            if (!IsSignedIn)
            {
                onError(kNotSignedIn);
                return;
            }
            onFriends(new List<SocialFriend>(InvitableFriends));
        }

        /// <summary>The requests sent to the signed-in player that have not expired; none when not signed in.</summary>
        public static List<SocialRequest> ReceivedRequests()
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return Requests.FindAll(request => IsSignedIn && request.RecipientId == _accountId && request.ExpiresAt > now);
        }

        /// <summary>Sends one of the item to each recipient, expiring after timeLimit seconds.</summary>
        public static void SendRequests(IEnumerable<string> recipientIds, int itemId, long timeLimit, Action<string> onError)
        {
            if (!IsSignedIn)
            {
                onError(kNotSignedIn);
                return;
            }
            long expiresAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + timeLimit;
            foreach (string recipientId in recipientIds)
            {
                Requests.Add(new SocialRequest("request_" + ++_requestCount, new SocialFriend(_accountId, null, 0, null), recipientId, itemId, 1, expiresAt));
            }
        }
    }
}
