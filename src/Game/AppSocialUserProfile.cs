/*
 * Wraps a Facebook account id as an ISocialUserProfile whose values are fixed at construction; the
 * network fields are constants, with the display name taken from AppFacebookHandler.kNetwork.
 */
using Belsavel.Core.SocialSignOn;

namespace Belsavel.Game
{
    /// <summary>
    /// A Facebook account as a social user profile.
    /// </summary>
    public class AppSocialUserProfile : ISocialUserProfile
    {
        public AppSocialUserProfile(string accountId, bool isCurrentProfile)
        {
            AccountId = accountId;
            IsCurrentProfile = isCurrentProfile;
        }

        public bool IsCurrentProfile { get; private set; }

        public string AccountId { get; private set; }

        public string NetworkDisplayName
        {
            get { return AppFacebookHandler.kNetwork; }
        }

        public string Network
        {
            // A short code, distinct from the display name above.
            get { return "FB"; }
        }
    }
}
