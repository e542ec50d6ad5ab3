using System;
using Belsavel.Core.Protobuf;
using Belsavel.Core.SocialSignOn;

namespace Belsavel.Game
{
    /// <summary>
    /// Makes the profile of the Facebook account signed in on this device.
    /// </summary>
    public class AppSocialUserProfileFactory : ISocialUserProfileFactory
    {
        /// <summary>
        /// None of the game's messages names a social account, so no profile can be read from one.
        /// </summary>
        public ISocialUserProfile GetSocialUserProfileFromMessage(ProtobufMessage message)
        {
            throw new NotSupportedException("No social user profile in a " + (message == null ? "null message" : message.GetType().Name));
        }

        /// <summary>
        /// Null when the player is not signed in.
        /// </summary>
        public ISocialUserProfile GetCurrentProfile()
        {
            string accountId = AppFacebookHandler.Instance.SignedInAccountId;
            return accountId == null ? null : new AppSocialUserProfile(accountId, true);
        }
    }
}
