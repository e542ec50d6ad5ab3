using Belsavel.Core;
using Belsavel.Crafting;

namespace Belsavel.Game
{
    /// <summary>
    /// The game's crafts (recipes), from the "Crafts" key.
    /// </summary>
    public class AppCraftList : GameContextModel<CraftDictionaryMessage, AppCraftList>
    {
    }
}
