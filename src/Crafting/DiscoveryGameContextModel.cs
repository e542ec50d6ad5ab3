using Belsavel.Core;

namespace Belsavel.Crafting
{
    /// <summary>
    /// The discoveries, from the "Discovery" key.
    /// </summary>
    public class DiscoveryGameContextModel : GameContextModel<DiscoveryDictionaryMessage, DiscoveryGameContextModel>
    {
    }
}
