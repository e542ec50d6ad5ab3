using System.Collections.Generic;
using Belsavel.Core.SocialSignOn;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Asks the player, in a message dialog, whether to keep the game user of this device or to
    /// switch to the one the social account belongs to.
    /// </summary>
    public class AppConflictingSocialUserViewController : IConflictingSocialUserViewController
    {
        /// <summary>
        /// Confirm keeps the current profile, cancel picks the other one. When the list lacks either
        /// of them, the one there is picked at once, without a dialog.
        /// </summary>
        public void ShowView(List<ISocialUserProfile> userProfiles, SocialSignOnManager.SelectUserProfileCallback callback)
        {
            ISocialUserProfile current = userProfiles.Find(profile => profile.IsCurrentProfile);
            ISocialUserProfile other = userProfiles.Find(profile => !profile.IsCurrentProfile);
            if (current == null || other == null)
            {
                callback(current ?? other);
                return;
            }

            MessageViewController.Present(new MessageViewController(
                "Another game found",
                "Your " + other.NetworkDisplayName + " account is used by another game. Keep the game on this device, or switch to that one?",
                confirmButtonText: "Keep",
                cancelButtonText: "Switch",
                confirmCallback: () => callback(current),
                cancelCallback: () => callback(other),
                showCancelButton: true), ViewPresentation.Immediate);
        }
    }
}
