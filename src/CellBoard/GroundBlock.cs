namespace Belsavel.CellBoard
{
    /// <summary>
    /// A block of the board's ground. Only IGroundListener names it, and nothing implements that:
    /// the board keeps no ground blocks.
    /// </summary>
    public class GroundBlock
    {
    }
}
