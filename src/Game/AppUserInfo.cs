using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// The game's player data, from the "UserInfo" key. Its readers through UserInfo
    /// (GameContextModel&lt;IUserInfoMessage, UserInfo&gt;) get the same message.
    /// </summary>
    public class AppUserInfo : GameContextModel<AppUserInfoMessage, AppUserInfo>
    {
        protected override void HandleDataUpdated(AppUserInfoMessage data)
        {
            UserInfo.Instance.SetUserInfo(data);
        }
    }
}
