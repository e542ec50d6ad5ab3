using System;

namespace Belsavel.GameModes
{
    /// <summary>The shop is open over the board: a tap on an item starts editing it.</summary>
    public class BoardDesignMode : GameMode
    {
        public static event Action OnBoardDesignModeEntered = delegate {};
        public static event Action OnBoardDesignModeWillLeave = delegate {};

        protected override void OnDidEnter()
        {
            OnBoardDesignModeEntered();
        }

        protected override void OnWillLeave()
        {
            OnBoardDesignModeWillLeave();
        }
    }
}
