using UnityEngine;

namespace Belsavel.GameModes
{
    /// Provide a callback to be performed on game mode changes.
    /// This is useful when a behaviour wants to be notified when all the
    /// relevant environment or model data is loaded and available to it.
    /// e.g. MainGameMode needs Energy and currency environment to be loaded before
    /// controls can be activated in the main gui.
    public interface IGameModeListener
    {
        /// <summary>
        /// Entering, reentering and leaving each arrive as a Will/Did pair around the change. Setup
        /// that needs loaded data belongs in the Did callbacks.
        /// </summary>
        void WillEnterGameMode();
        void DidEnterGameMode();
        void WillReenterGameMode();
        void DidReenterGameMode();
        void WillLeaveGameMode();
        void DidLeaveGameMode();

        bool IsSubscribed { get; set; }
    }

    /// <summary>A listener of one game mode type T; it is found and called as an IGameModeListener.</summary>
    public interface IGameModeListener<T> : IGameModeListener
    {
    }
}
