namespace Belsavel.Core
{
    /// <summary>
    /// A position or a size on a grid, in whole squares. Only the grid interfaces name it, and
    /// nothing implements them: the board is one square per cell.
    /// </summary>
    public struct IntVector2
    {
    }
}
