using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
    /// <summary>
    /// The board's expansions as the game sees them, from the "Expansions" key.
    /// </summary>
    public class AppExpansionList : GameContextModel<ExpansionDictionaryMessage, AppExpansionList>
    {
    }
}
