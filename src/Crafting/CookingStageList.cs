using Belsavel.Core;

namespace Belsavel.Crafting
{
    /// <summary>
    /// The cooking stages, from the "CookingStages" key.
    /// </summary>
    public class CookingStageList : GameContextModel<CookingStageDictionaryMessage, CookingStageList>
    {
    }
}
