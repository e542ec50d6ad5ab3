using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// A text label of the game's views.
    /// </summary>
    public class FontController : Text
    {
        /// <summary>
        /// Clears what the label showed before its view was reused.
        /// </summary>
        public void OnReuse()
        {
            text = string.Empty;
        }
    }
}
