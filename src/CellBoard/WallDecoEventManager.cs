using System;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Raised when the player starts and stops dragging a wall decoration along the walls.
    /// </summary>
    public static class WallDecoEventManager
    {
        public static event Action<IEditableItem> OnWallDecoDragStarted = delegate { };
        public static event Action<IEditableItem> OnWallDecoDragEnded = delegate { };
    }
}
