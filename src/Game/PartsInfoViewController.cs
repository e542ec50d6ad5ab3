using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The message that tells where the parts of a construction come from.
    /// </summary>
    public class PartsInfoViewController : MessageViewController
    {
        public PartsInfoViewController()
            : base(GameContextModel<AppStringsMessage, AppStrings>.Instance.StringForKey("PARTS:INFO_HEADER"),
                   GameContextModel<AppStringsMessage, AppStrings>.Instance.StringForKey("PARTS:INFO_BODY"))
        {
        }
    }
}
