using Belsavel.Game;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.GameModes
{
    /// Used to pass object through programmatic dependency inversion through a game mode registry
    public interface IGameModeHandler
    {
        /// <summary>
        /// Receives a GameObject registered through the game mode registry.
        /// </summary>
        void AddHandler(GameObject obj);
    }
}
