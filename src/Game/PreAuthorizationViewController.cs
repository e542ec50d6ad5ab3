using System;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The notification pre-permission prompt ("PreAuthorizationDialog"): asks the player to allow
    /// the game's notifications. Its accept or close callback runs once the dialog is dismissed.
    /// </summary>
    public class PreAuthorizationViewController
    {
        private const string kPrefabName = "PreAuthorizationDialog";

        public static void Present(PreAuthorizationViewController controller, ViewPresentation type, Action accept, Action close)
        {
            MessageViewController.Present(CreateDialogController(accept, close), type);
        }

        public static void PresentWithoutViewPresentation(PreAuthorizationViewController controller, Action accept, Action close)
        {
            MessageViewController.PresentWithoutViewPresentation(CreateDialogController(accept, close));
        }

        private static MessageViewController CreateDialogController(Action accept, Action close)
        {
            AppStrings strings = AppStrings.Instance;
            return new MessageViewController(strings.StringForKey("PREAUTH:TITLE"), strings.StringForKey("PREAUTH:MESSAGE"), kPrefabName,
                                             confirmCallback: accept, cancelCallback: close);
        }
    }
}
