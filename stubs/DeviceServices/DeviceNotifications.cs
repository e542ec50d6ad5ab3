// Stand-in for the phone's notification service: whether the player allowed the app's
// notifications in the system settings ("not accepted" unless a test sets NotificationsAccepted),
// and the local notifications the app schedules. Nothing is shown: each one scheduled is written
// to standard output and kept until it is cancelled.
using System;
using System.Collections.Generic;

namespace DeviceServices
{
    public static class DeviceNotifications
    {
        // The local notifications scheduled and not cancelled, as "HEADER: MESSAGE".
        private static readonly List<string> _scheduled = new List<string>();

        public static bool NotificationsAccepted { get; set; }

        public static void ScheduleLocalNotification(int seconds, string header, string message)
        {
            _scheduled.Add(header + ": " + message);
            Console.WriteLine("Local notification in " + seconds + " s: " + header + ": " + message);
        }

        public static void CancelAllLocalNotifications()
        {
            if (_scheduled.Count > 0)
            {
                Console.WriteLine("Local notifications cancelled: " + _scheduled.Count);
            }
            _scheduled.Clear();
        }
    }
}
