using Belsavel.Game;
using UnityEngine;

namespace Belsavel.GameModes
{
    /// <summary>
    /// The game mode registry: holds one handler of each kind (IGameModeHandler) and hands every
    /// board object registered here to them, so that each handler adds itself to the object.
    /// </summary>
    public class GameModeRegistry : Singleton<GameModeRegistry>
    {
        private void Awake()
        {
            gameObject.AddComponent<LocalBoardModeHandler>();
            gameObject.AddComponent<BoardDesignModeHandler>();
            gameObject.AddComponent<EditableItemEditModeHandler>();
        }

        public void Register(GameObject boardObject)
        {
            foreach (IGameModeHandler handler in GetComponents<IGameModeHandler>())
            {
                handler.AddHandler(boardObject);
            }
        }
    }
}
