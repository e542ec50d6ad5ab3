using System;
using Belsavel.GameModes;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// Pauses the NPCs' navigation while the board is being designed, and resumes it as the
    /// design mode ends.
    /// </summary>
    public static class NPCEventManager
    {
        public static event Action NPCNavigationPaused = delegate { };
        public static event Action NPCNavigationResumed = delegate { };

        static NPCEventManager()
        {
            BoardDesignMode.OnBoardDesignModeEntered += () => SetNavigationPaused(true);
            BoardDesignMode.OnBoardDesignModeWillLeave += () => SetNavigationPaused(false);
        }

        public static bool IsNavigationPaused { get; private set; }

        private static void SetNavigationPaused(bool paused)
        {
            IsNavigationPaused = paused;
            if (paused)
            {
                NPCNavigationPaused();
            }
            else
            {
                NPCNavigationResumed();
            }
        }
    }
}
