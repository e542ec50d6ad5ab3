namespace Belsavel.Core
{
    /// <summary>
    /// Remembers on the device which things (items by their id string...) the player has seen, so
    /// that new ones can be marked as new.
    /// </summary>
    public static class SeenFlagManager
    {
        public static void MarkSeen(string id, SeenFlagType type, bool seen = true)
        {
            PlayerPrefsX.SetBool(Key(id, type), seen);
        }

        /// <summary>
        /// False for a thing never marked seen.
        /// </summary>
        public static bool HasSeen(string id, SeenFlagType type)
        {
            return PlayerPrefsX.GetBool(Key(id, type));
        }

        private static string Key(string id, SeenFlagType type)
        {
            return "Seen" + type + "_" + id;
        }
    }
}
