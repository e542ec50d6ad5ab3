using DeviceServices;
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// The device's notification permission, and when the game last surfaced its own prompt asking
    /// for it (kept in PlayerPrefs, in TimeUtils.Now seconds). When the game goes to the background
    /// it schedules on the device the local notifications that localNotificationCollector gathers;
    /// when it comes back it cancels them.
    /// </summary>
    public class PushNotificationManager : Singleton<PushNotificationManager>
    {
        private const string kLastSurfacePromptKey = "LastSurfaceNotificationPromptTime";

        public ILocalNotificationCollector localNotificationCollector;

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

        private void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
                DeviceNotifications.CancelAllLocalNotifications();
                return;
            }
            foreach (ILocalNotification notification in localNotificationCollector.FetchScheduledLocalNotification())
            {
                DeviceNotifications.ScheduleLocalNotification(notification.TimeRemaining, notification.Header, notification.NotificationMessage);
            }
        }
    }
}
