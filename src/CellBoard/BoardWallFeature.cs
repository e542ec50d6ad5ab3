using System;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The walls of the board and the decorations on them. Raised when a wall decoration is put on
    /// or taken off the board.
    /// </summary>
    public static class BoardWallFeature
    {
        public static event Action<IEditableItem> OnWallDecoAddedToBoard = delegate { };
        public static event Action<IEditableItem> OnWallDecoRemovedFromBoard = delegate { };

        internal static void RaiseWallDecoAddedToBoard(IEditableItem wallDeco)
        {
            OnWallDecoAddedToBoard(wallDeco);
        }

        internal static void RaiseWallDecoRemovedFromBoard(IEditableItem wallDeco)
        {
            OnWallDecoRemovedFromBoard(wallDeco);
        }
    }
}
