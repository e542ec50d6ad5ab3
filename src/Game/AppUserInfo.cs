using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// The game's player data, from the "UserInfo" key. Its readers through UserInfo
    /// (GameContextModel&lt;IUserInfoMessage, UserInfo&gt;) get the same message.
    /// </summary>
    public class AppUserInfo : GameContextModel<AppUserInfoMessage, AppUserInfo>
    {
        /// <summary>
        /// When earnings were last simulated (seconds, as TimeUtils.Now); kept locally between
        /// the game's pauses and resumes.
        /// </summary>
        public long LastFastSimulationTime
        {
            get { return Data.lastFastSimulationTime; }
            set { Data.lastFastSimulationTime = value; }
        }

        protected override void HandleDataUpdated(AppUserInfoMessage data)
        {
            UserInfo.Instance.SetUserInfo(data);
        }
    }
}
