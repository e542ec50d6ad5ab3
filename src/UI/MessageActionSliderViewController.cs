/*
 * Presents a message slider from the MessageActionSlider prefab with a labelled action button that
 * hides the slider and then runs the given action.
 */
using System;

namespace Belsavel.UI
{
    /// <summary>
    /// A message slider with an action button.
    /// </summary>
    public class MessageActionSliderViewController : MessageSliderViewController
    {
        private const string kPrefabName = "MessageActionSlider";

        public MessageActionSliderViewController(string message, string iconName, Action action, string actionButtonText)
            : base(kPrefabName, message, iconName, action, actionButtonText)
        {
        }
    }
}
