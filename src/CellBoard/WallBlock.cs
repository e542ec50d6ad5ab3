namespace Belsavel.CellBoard
{
    /// <summary>
    /// A block of the board's walls. Only the wall interfaces name it, and nothing implements them:
    /// the board keeps no wall blocks.
    /// </summary>
    public class WallBlock
    {
    }
}
