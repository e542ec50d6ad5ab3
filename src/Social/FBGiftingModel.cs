using System;
using System.Collections.Generic;
using SocialSignIn;
using UnityEngine;

namespace Belsavel.Social
{
    /// <summary>
    /// The player's friends and the gift requests between them: friends who play come from the
    /// "FacebookFriendsPlayingGame" key, invitable friends, sent and received requests from the
    /// social network. SocialChanged is raised when the player logs in or out.
    /// </summary>
    public class FBGiftingModel : Singleton<FBGiftingModel>
    {
        public static event Action SocialChanged = delegate { };

        private void Awake()
        {
            FacebookManager.OnLoginSuccess += HandleLoginChanged;
            FacebookManager.OnLogoutSuccess += HandleLoginChanged;
        }

        protected override void OnDestroy()
        {
            FacebookManager.OnLoginSuccess -= HandleLoginChanged;
            FacebookManager.OnLogoutSuccess -= HandleLoginChanged;
            base.OnDestroy();
        }

        private void HandleLoginChanged()
        {
            SocialChanged();
        }

        public List<IFBUserProfile> AvailableFriendsPlayingGame()
        {
            var friends = new List<IFBUserProfile>();
            FacebookFriendPlayingGameDictionaryMessage data = FacebookFriendsPlayingGame.Instance.Data;
            if (data != null)
            {
                foreach (FacebookFriendPlayingGameMessage friend in data.data.Values)
                {
                    friends.Add(new FBUserProfile(friend.id, friend.name, friend.level, friend.picture));
                }
            }
            return friends;
        }

        /// <summary>
        /// The friends that requests can be sent to; fail gets the network's error.
        /// </summary>
        public void RequestSendableInvitableFriends(Action<List<IFBUserProfile>> success, Action<string> fail)
        {
            SocialSignInService.RequestInvitableFriends(
                friends => success(friends.ConvertAll(friend => (IFBUserProfile)new FBUserProfile(friend.Id, friend.Name, friend.Level, friend.PictureUrl))),
                fail);
        }

        /// <summary>
        /// Sends each friend a gift of one of the item, which they can take within timeLimit seconds.
        /// </summary>
        public void SendRequests(HashSet<string> friendIds, int timeLimit, int itemId)
        {
            SocialSignInService.SendRequests(friendIds, itemId, timeLimit, error => Debug.LogError("Facebook requests not sent: " + error));
        }

        /// <summary>
        /// The gift requests the player has received and not yet let expire; none when not signed in.
        /// </summary>
        public List<SocialRequest> ReceivedGifts()
        {
            return SocialSignInService.ReceivedRequests();
        }
    }
}
