namespace Belsavel.CellBoard
{
    /// <summary>
    /// The way a cell faces, in quarter turns: each rotation of a cell turns it to the next value.
    /// </summary>
    public enum CellOrientation
    {
        South = 0,
        West = 1,
        North = 2,
        East = 3
    }
}
