namespace Belsavel.Game
{
    /// <summary>
    /// An opaque identifier for local notification category. (should not be saved)
    /// Can be extended to create a game specific notifications, but this needs to be consistent accross ads and app
    /// </summary>
    public static class LocalNotificationCategory
    {
        /// <summary>
        /// For non timed appliances
        ///  </summary>
        public const int kCooking = 0;

        /// <summary>
        /// Grocer (non timed)
        ///  </summary>
        public const int kGrocer = 1;

        /// <summary>
        /// Constructables are greasy spoons, grocer, and expanstion
        ///  </summary>
        public const int kConstruction = 2;

        /// <summary>
        /// Expanstion construction (and grand opening)
        ///  </summary>
        public const int kExpansion = 3;

        /// <summary>
        /// CS type corresponding with the character, ethnicity, or time of day
        ///  </summary>
        public const int kSpecialCharacter = 4;

        /// <summary>
        /// Pre scripted appreminder, probably 7 of those
        ///  </summary>
        public const int kAppReminder = 5;

        /// <summary>
        /// Timed order boards are likely recipe boards, (Tapped farm) and Menu board(Cooking Dash) 
        /// </summary>
        public const int kOrderBoard = 6;

        /// <summary>
        /// Timed order sets, like the Prize Kiosk, Top Hat (Cooking Dash) and Valentine's Board (Tapped Farm)
        /// </summary>
        public const int kTimedOrderSet = 7;
    }
}
