namespace Belsavel.Game
{
    /// <summary>
    /// Should contain keys to strings that an app will use.
    /// </summary>
    public static class AppNotificationStringKeys
    {
        /// <summary>
        /// For non-timed appliances, individual item notification
        /// Ingredient: {0} Item name</summary>
        public const string kCookingItem = "LN:COOKING:ITEM";

        /// <summary>
        /// For non-timed appliances, all items at once
        ///  </summary>
        public const string kCookingAllItems = "LN:COOKING:ALLITEMS";

        /// <summary>
        /// Ingredient {0} Item name
        ///  </summary>
        public const string kGrocerItemRestocked = "LN:GROCER:ITEM";

        /// <summary>
        /// All Item at once
        ///  </summary>
        public const string kGrocerAllItemsRestocked = "LN:GROCER:ALLITEMS";

        /// <summary>
        /// When grocer finished repair
        ///  </summary>
        public const string kGrocerConstructed = "LN:GROCER:CONSTRUCTED";

        /// <summary>
        /// When expanstion finished construction
        ///  </summary>
        public const string kExpansion = "LN:EXPANSION";

        /// <summary>
        /// When cooking reminder interval has passed
        ///  </summary>
        public const string kCookingReminder = "LN:COOKING:REMINDER";

        /// <summary>
        /// When grocer reminder interval has passed
        ///  </summary>
        public const string kGrocerReminder = "LN:GROCER:REMINDER";

        /// <summary>
        /// When accepted order expires (set to 8hrs)
        ///  </summary>
        public const string kOrderboardNewOrderReminder = "LN:ORDERBOARD:NEW_ORDER_REMINDER";

        /// <summary>
        /// '30 minutes left to supply up! 2 hours left to serve Flower Woman!'
        /// '30 minutes left to deliver Toothy Wagner her Croissant!'
        ///  </summary>
        public const string kSpecialCustomersReminder = "LN:SPECIAL_CUSTOMERS:REMINDER";

        /// <summary>
        /// When the app is not running and all items in appliance cooked
        /// [Ingredient Name] will finish cooking soon, for non-timed appliances
        ///  </summary>
        public const string kCookingSummary = "LN:COOKING:SUMMARY";

        /// <summary>
        /// When the all grocer item restocked, app is currently not running
        /// Ingredients are restocked!
        ///  </summary>
        public const string kGrocerSummary = "LN:GROCER:SUMMARY";

        /// <summary>
        /// When any grocer, expansions, colony is completed, app is currently not running
        /// 1 or more things are done repairing\building! (probably don't know what's not broken, but ok for summary).
        ///  </summary>
        public const string kConstructionsSummary = "LN:CONSTRUCTIONS:SUMMARY";

        /// <summary>
        /// When any expanstion finished construction, and the app is not running
        /// Grand Opening!.
        ///  </summary>
        public const string kExpansionSummary = "LN:EXPANSION:SUMMARY";

        /// <summary>
        /// 1 or more special customers are waiting
        /// Special customer is waiting to be served (or just given package).
        ///  </summary>
        public const string kSpecialCustomersSummary = "LN:SPECIAL_CUSTOMERS:SUMMARY";

        /// <summary>
        /// When a order set is running out of time
        /// </summary>
        public const string kTimedOrderSetRunningOutOfTime = "LN:TIMED_ORDER_SET:RUNNING_OUT_OF_TIME";

        /// <summary>
        /// When a new order set is ready
        /// </summary>
        public const string kTimedOrderSetNewOrderSetReady = "LN:TIMED_ORDER_SET:NEW_ORDER_SET_READY";

        /// <summary>
        /// When an order is done
        /// </summary>
        public const string kTimedOrderSetOrderFullfilled = "LN:TIMED_ORDER_SET:ORDER_FULLFILLED";
    }
}
