/*
 * Declares an object's grid position, size and rotation as integer values.
 */
using Belsavel.Core;

namespace Belsavel.CellBoard
{
    public interface IGridObject
    {
        IntVector2 GridPosition { get; }
        IntVector2 Size { get; }
        int GridRotation { get; }
    }
}
