namespace Belsavel.Game
{
    /// <summary>
    /// The priorities of the game's scheduled local notifications by what they announce.
    /// </summary>
    public static class AppScheduleLocalNotificationType
    {
        public const int RESTOCKING_COMPLETE = LocalNotificationPriority.kItemRestocked;
    }
}
