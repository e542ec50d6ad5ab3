using Belsavel.Core;

namespace Belsavel.Crafting
{
    /// <summary>
    /// The crafts, from the "Crafts" key.
    /// </summary>
    public class CraftList : GameContextModel<CraftDictionaryMessage, CraftList>
    {
    }
}
