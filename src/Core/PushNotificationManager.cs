using DeviceServices;
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// The device's notification permission, and when the game last surfaced its own prompt asking
    /// for it (kept in PlayerPrefs, in TimeUtils.Now seconds).
    /// </summary>
    public class PushNotificationManager : Singleton<PushNotificationManager>
    {
        private const string kLastSurfacePromptKey = "LastSurfaceNotificationPromptTime";

        public bool DidAcceptDeviceNotifications()
        {
            return DeviceNotifications.NotificationsAccepted;
        }

        public void SetLastSurfaceNotificationPrompt()
        {
            PlayerPrefs.SetString(kLastSurfacePromptKey, TimeUtils.Now.ToString());
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 0 when the prompt was never surfaced.
        /// </summary>
        public long LastSurfaceNotificationPromptTime()
        {
            long time;
            return long.TryParse(PlayerPrefs.GetString(kLastSurfacePromptKey, ""), out time) ? time : 0;
        }
    }
}
