using Belsavel.Core;

namespace Belsavel.Social
{
    /// <summary>
    /// The player's social network profile, from the "FacebookUserInfo" key.
    /// </summary>
    public class FacebookUserInfo : GameContextModel<FacebookUserInfoMessage, FacebookUserInfo>
    {
    }
}
