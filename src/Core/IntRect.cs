namespace Belsavel.Core
{
    /// <summary>
    /// A rectangle of grid squares. Only the grid interfaces name it, and nothing implements them:
    /// the board is one square per cell.
    /// </summary>
    public struct IntRect
    {
    }
}
