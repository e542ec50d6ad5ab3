using System;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Knows the app's type of cell message (a CellMessage subclass), which the app sets at start.
    /// </summary>
    public static class CellMessageFactory
    {
        private static Type _cellMessageType = typeof(CellMessage);

        /// <summary>
        /// A type that is not a CellMessage is refused, and the type set before is kept.
        /// </summary>
        public static void SetCellMessageType(Type cellMessageType)
        {
            if (cellMessageType == null || !typeof(CellMessage).IsAssignableFrom(cellMessageType))
            {
                throw new ArgumentException("Not a CellMessage type: " + cellMessageType, "cellMessageType");
            }
            _cellMessageType = cellMessageType;
        }
    }
}
