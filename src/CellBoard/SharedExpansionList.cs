using Belsavel.Core;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The board's expansions, from the "Expansions" key.
    /// </summary>
    public class SharedExpansionList : GameContextModel<ExpansionDictionaryMessage, SharedExpansionList>
    {
    }
}
