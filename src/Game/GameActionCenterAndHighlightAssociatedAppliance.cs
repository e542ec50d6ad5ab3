using System.Linq;
using Belsavel.Actions;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
    /// <summary>
    /// Centres the camera on the board's appliance that makes the item and points an arrow at it
    /// for the given seconds. An appliance is its own; a recipe's is the appliance (not a recipe,
    /// lowest cell id) of the recipe's appliance type. Does nothing when the board has none.
    /// </summary>
    public class GameActionCenterAndHighlightAssociatedAppliance
    {
        private readonly int _itemId;
        private readonly float _duration;

        public GameActionCenterAndHighlightAssociatedAppliance(int itemId, float duration)
        {
            _itemId = itemId;
            _duration = duration;
        }

        public void Execute()
        {
            Cell cell = FindApplianceCell(_itemId);
            if (cell == null)
            {
                return;
            }
            new GameActionCenterCameraOnTransform(cell.Anchor).Execute();
            new GameActionHighlightTransform(cell.Anchor, false, _duration).Execute();
        }

        /// <summary>
        /// The cell of the appliance itself, else the first appliance cell whose type cooks the
        /// item; a recipe that no craft makes has none.
        /// </summary>
        internal static Cell FindApplianceCell(int itemId)
        {
            AppItemMessage item = AppItemList.Instance.LoadById(itemId);
            if (item == null || !item.IsAppliance)
            {
                return null;
            }
            if (!item.IsRecipe)
            {
                return Cell.GetCellWithItemId(itemId);
            }
            if (AppCraftList.Instance.GetCraftsWithResult(itemId).Count == 0)
            {
                return null;
            }
            int applianceType = (int)item.ApplianceItem.GetApplianceType();
            return CellRegistry.Instance.Cells.OrderBy(cell => cell.CellId).FirstOrDefault(cell =>
            {
                AppItemMessage cellItem = AppItemList.Instance.LoadById(cell.ItemId);
                return cellItem != null && cellItem.IsApplianceItemOfType(applianceType);
            });
        }
    }
}
