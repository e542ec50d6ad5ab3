using System;
using System.Linq;

namespace Belsavel.GameModes
{
    /// <summary>
    /// Runs one game mode at a time. Enabling a mode leaves the running one, which becomes the
    /// previous mode; disabling the running mode leaves it and enters the previous mode again (or
    /// the one SetPreviousGameMode named), if there is one. Enabling the running mode's type again
    /// reenters it.
    /// </summary>
    public class GameModeManager : Singleton<GameModeManager>
    {
        private Type _previousGameModeType;

        internal GameMode CurrentGameMode { get; set; }

        public void EnableGameMode<T>(params IGameModeListener<T>[] listeners) where T : GameMode, new()
        {
            if (CurrentGameMode != null && CurrentGameMode.GetType() == typeof(T))
            {
                CurrentGameMode.Reenter(listeners);
                return;
            }

            Type previous = CurrentGameMode != null ? CurrentGameMode.GetType() : null;
            if (CurrentGameMode != null)
            {
                CurrentGameMode.Leave();
            }
            _previousGameModeType = previous;
            new T().Enter(listeners);
        }

        public void DisableCurrentGameMode()
        {
            Type previous = _previousGameModeType;
            _previousGameModeType = null;
            if (CurrentGameMode != null)
            {
                CurrentGameMode.Leave();
            }
            if (previous != null)
            {
                ((GameMode)Activator.CreateInstance(previous)).Enter(Enumerable.Empty<IGameModeListener>());
            }
        }

        /// <summary>Makes T the mode that disabling the running mode returns to.</summary>
        public void SetPreviousGameMode<T>() where T : GameMode
        {
            _previousGameModeType = typeof(T);
        }
    }
}
