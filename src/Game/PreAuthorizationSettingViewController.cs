using System;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Tells the player where to allow the game's notifications: the device's settings
    /// ("PreAuthorizationSettingDialog"). onClose runs once the dialog is closed.
    /// </summary>
    public class PreAuthorizationSettingViewController
    {
        private const string kPrefabName = "PreAuthorizationSettingDialog";

        private readonly Action _onClose;

        public PreAuthorizationSettingViewController(Action onClose)
        {
            _onClose = onClose;
        }

        public static void Present(PreAuthorizationSettingViewController controller)
        {
            AppStrings strings = AppStrings.Instance;
            MessageViewController.Present(new MessageViewController(strings.StringForKey("PREAUTH:SETTINGS:TITLE"), strings.StringForKey("PREAUTH:SETTINGS:MESSAGE"), kPrefabName,
                                                                    cancelCallback: controller._onClose), ViewPresentation.Immediate);
        }
    }
}
