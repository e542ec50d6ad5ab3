/*
 * Returns the app's scheduled local notifications as a list.
 */
using System.Collections.Generic;

namespace Belsavel.Game
{
    public interface IAppNotificationDataSource
    {
        List<AppScheduleLocalNotification> GetScheduledNotification();
    }
}
