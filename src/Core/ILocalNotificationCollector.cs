/*
 * Returns the list of local notifications an implementer has scheduled.
 */
using System.Collections.Generic;

namespace Belsavel.Core
{
    public interface ILocalNotificationCollector
    {
        List<ILocalNotification> FetchScheduledLocalNotification();
    }
}
