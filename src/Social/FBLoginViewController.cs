using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Social
{
    /// <summary>
    /// Asks the player to log in to the social network: a message dialog ("FBLoginDialog") whose
    /// confirm button logs in and whose close button only closes it.
    /// </summary>
    public class FBLoginViewController
    {
        public static void Present(FBLoginViewController controller, ViewPresentation type)
        {
            AppStrings strings = AppStrings.Instance;
            MessageViewController.Present(new MessageViewController(strings.StringForKey("FB:LOGIN:TITLE"), strings.StringForKey("FB:LOGIN:MESSAGE"), "FBLoginDialog",
                                                                    confirmCallback: () => FacebookManager.Instance.Login()), type);
        }
    }
}
