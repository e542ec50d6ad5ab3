/*
 * Serves a collection view as both its data provider and its element callback subscriber. The grid
 * pulls its count, cell prefab name and fixed sizes from here, and OnSetupElement pushes each
 * cell's configuration back. Reload swaps in a shop's model and reloads the grid. Until then the
 * count is zero. Each cell's buy, restock and unlock taps come back by index and reach the model
 * with the item at that index.
 */
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Feeds the grocer dialog's grid with the ingredients of one shop, one "GrocerItemCell" each in
    /// the shop's order, and passes the cells' buy, restock and unlock on to the shop's model, which
    /// tells the dialog of every change.
    /// </summary>
    public class GrocerElementCollectionViewController : ICollectionViewDataProvider, ICollectionElementCallbackSubscriber, ICollectionElementDataProvider<GrocerItem>, IGrocerItemListener
    {
        private const float kCellWidth = 160f;
        private const float kCellHeight = 200f;

        private readonly ICollectionView _view;
        private GrocerElementInventoryModel _model;

        public GrocerElementCollectionViewController(ICollectionView view)
        {
            _view = view;
            // Both roles are set in the constructor, so the view may call back before Reload;
            // GetElementsCount covers that case.
            _view.ElementCallbackSubscriber = this;
            _view.DataProvider = this;
        }

        /// <summary>
        /// Shows the ingredients of the shop.
        /// </summary>
        public void Reload(GrocerElementInventoryModel model)
        {
            _model = model;
            _view.ReloadData();
        }

        public void OnSetupElement(ICollectionViewElement element)
        {
            // The cell gets the model's owned count, the shared max stock and the item's unlock
            // state, plus this controller to send its taps back to.
            GrocerItem item = GetElementData(element.Index);
            ((GrocerElementCollectionItemView)element).Configure(new GrocerElementCollectionItemViewData()
            {
                controller = this,
                quantityOwned = _model.GetIngredientQuantityOwned(item),
                maxStock = _model.MaxStock,
                isUnlocked = item.IsUnlocked
            });
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
        }

        public GrocerItem GetElementData(int index)
        {
            return _model.GrocerItems[index];
        }

        public int GetElementsCount()
        {
            // Zero while no model is set, so a grid reloaded before Reload shows nothing instead
            // of reading a null model.
            return _model == null ? 0 : _model.GrocerItems.Count;
        }

        public string GetElementName(int index)
        {
            return "GrocerItemCell";
        }

        public string GetStandinName(int index)
        {
            return "----------";
        }

        public Size GetElementSize(int index)
        {
            // Every cell is a fixed 160 by 200, with the same minimum size and no flexible width
            // or height, so the layout never stretches it.
            return new Size(kCellWidth, kCellHeight);
        }

        public Size GetElementMinSize(int index)
        {
            return new Size(kCellWidth, kCellHeight);
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }

        public void OnPurchaseItemBuy(int itemIndex)
        {
            _model.PurchaseGrocerItem(GetElementData(itemIndex));
        }

        public void OnPurchaseItemRestock(int itemIndex)
        {
            _model.PurchaseRestockGrocerItem(GetElementData(itemIndex));
        }

        public void OnPurchaseItemUnlock(int itemIndex)
        {
            _model.UnlockGrocerItem(GetElementData(itemIndex));
        }
    }
}
