using Belsavel.Core;

namespace Belsavel.Core.GameContext
{
    /// <summary>
    /// Where the game context content is served from, from the "GameContext" key.
    /// </summary>
    public class GameContextCdn : GameContextModel<GameContextMessage, GameContextCdn>
    {
    }
}
