using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// The platform achievements, from the "AppPlatformAchievements" key.
    /// </summary>
    public class AppPlatformAchievements : GameContextModel<AppPlatformAchievementsMessage, AppPlatformAchievements>
    {
    }
}
