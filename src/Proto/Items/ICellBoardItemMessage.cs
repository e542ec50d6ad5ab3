namespace Belsavel.Items
{
    /// <summary>
    /// An item message with the data of an item placed on the cell board: costs, levels, category.
    /// </summary>
    public interface ICellBoardItemMessage
    {
        CellBoardItemMessage CellBoardItem { get; }
    }
}
