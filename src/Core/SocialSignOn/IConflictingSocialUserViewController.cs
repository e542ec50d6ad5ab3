/*
 * Shows a list of social profiles and takes a SocialSignOnManager.SelectUserProfileCallback for
 * the selection.
 */
using System.Collections.Generic;

namespace Belsavel.Core.SocialSignOn
{
    public interface IConflictingSocialUserViewController
    {
        void ShowView(List<ISocialUserProfile> userProfiles, SocialSignOnManager.SelectUserProfileCallback callback);
    }
}
