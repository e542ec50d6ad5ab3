namespace Belsavel.Loot
{
    /// <summary>
    /// Makes the handlers that show and apply dropped loot; the app sets one on the LootManager at
    /// start.
    /// </summary>
    public class LootDropHandlerFactory
    {
    }
}
