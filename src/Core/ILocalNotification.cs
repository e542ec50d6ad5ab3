/*
 * Two namespaces share this file: Belsavel.Core declares a scheduled local notification with its
 * message, header, summary text, seconds remaining, and integer type and category, and
 * Belsavel.Game holds integer priority constants.
 */
namespace Belsavel.Core
{
    public interface ILocalNotification
    {
        string NotificationMessage { get; }

        /// <summary>
        /// Time remaining, in seconds, until this notification should fire.
        /// </summary>
        int TimeRemaining { get; }

        string Header { get; }

        int Type { get; }

        int Category { get; }

        string SummaryText { get; }
    }
}

namespace Belsavel.Game
{
    /// <summary>
    /// Fourteen distinct constants numbered 0 to 13 in sequence; because they are const ints, their
    /// values are compiled into calling code, so callers must be rebuilt after any change.
    /// </summary>
    public static class LocalNotificationPriority
    {
        public const int kGrocerRepaired = 0;
        public const int kExpansionComplete = 1;
        public const int kApplianceFinished = 2;
        public const int kTimedOrderSetRunningOutOfTime = 3;
        public const int kAllItemsCooked = 4;
        public const int kTimedOrderSetNewOrderSetReady = 5;
        public const int kTimedOrderSetOrderFullfilled = 6;
        public const int kOrderBoardNewOrderReminder = 7;
        public const int kSpecialCustomersReminder = 8;
        public const int kAppReminder = 9;
        public const int kAllItemsRestocked = 10;
        public const int kItemCooked = 11;
        public const int kItemRestocked = 12;
        public const int kCoffeeRefilled = 13;
    }
}
