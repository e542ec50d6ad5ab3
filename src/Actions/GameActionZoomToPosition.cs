using System;

namespace Belsavel.Actions
{
    /// <summary>
    /// Zooms the board camera onto a position and back. Views that open after the camera has come
    /// back wait for CameraUndoZoomedToPositionFinished.
    /// </summary>
    public class GameActionZoomToPosition
    {
        public static event Action CameraUndoZoomedToPositionFinished = delegate {};
    }
}
