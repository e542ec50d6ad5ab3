namespace Belsavel.DecorationNodes
{
    /// <summary>
    /// The data of a decoration node of the cell board.
    /// </summary>
    public interface IDecorationNodeMessage
    {
    }
}
