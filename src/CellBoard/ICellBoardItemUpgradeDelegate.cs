namespace Belsavel.CellBoard
{
    /// <summary>
    /// Told by Cell.Upgrade before the cell's item is replaced by its upgrade, and after.
    /// </summary>
    public interface ICellBoardItemUpgradeDelegate
    {
        void CellItemWillUpgrade(Cell cell);

        void CellItemUpgraded(Cell cell);
    }
}
