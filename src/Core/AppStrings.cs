using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
    /// <summary>
    /// The game's texts by string key, from the "AppStrings" key.
    /// </summary>
    public class AppStrings : GameContextModel<AppStringsMessage, AppStrings>
    {
        /// <summary>
        /// The text of key with its {0}, {1}... placeholders filled from args. A key without a text
        /// gives the key itself, so a missing text shows up on screen.
        /// </summary>
        public string StringForKey(string key, params object[] args)
        {
            string text;
            if (Data == null || !Data.data.TryGetValue(key, out text))
            {
                return key;
            }
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }
    }
}
