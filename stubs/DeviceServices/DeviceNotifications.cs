// Stand-in for the phone's notification service: whether the player allowed the app's
// notifications in the system settings. "Not accepted" unless a test sets NotificationsAccepted.
namespace DeviceServices
{
    public static class DeviceNotifications
    {
        public static bool NotificationsAccepted { get; set; }
    }
}
