namespace Belsavel.CellBoard
{
    /// <summary>
    /// What Cell.Upgrade asks before it upgrades a cell: whether it may, and into which item.
    /// </summary>
    public interface ICellBoardItemUpgradeDataSource
    {
        bool CanUpgrade(Cell cell);

        int UpgradedItemId(Cell cell);
    }
}
