using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Gathers the local notifications of every IAppNotificationDataSource in the scene (the
    /// board's cells, the managers) at the moment it is asked.
    /// </summary>
    public class AppLocalNotificationCollector : ILocalNotificationCollector
    {
        public List<ILocalNotification> FetchScheduledLocalNotification()
        {
            var sources = new HashSet<IAppNotificationDataSource>(Object.FindObjectsOfType<MonoBehaviour>().OfType<IAppNotificationDataSource>());
            // The special customers' manager is made on its first use; their reminders count
            // before that too.
            sources.Add(LootCustomerManager.Instance);

            var notifications = new List<ILocalNotification>();
            foreach (IAppNotificationDataSource source in sources)
            {
                notifications.AddRange(source.GetScheduledNotification());
            }
            return notifications;
        }
    }
}
