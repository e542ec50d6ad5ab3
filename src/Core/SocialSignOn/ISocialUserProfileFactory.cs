/*
 * Builds an ISocialUserProfile from a protobuf message, or returns the current profile.
 */
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.SocialSignOn
{
    public interface ISocialUserProfileFactory
    {
        ISocialUserProfile GetSocialUserProfileFromMessage(ProtobufMessage message);

        ISocialUserProfile GetCurrentProfile();
    }
}
