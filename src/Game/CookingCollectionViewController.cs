/*
 * Serves a CollectionView the recipe rows for a CookingViewController. Row count and row data come
 * from the owner's Crafts list, and each row is filled from one craft plus its discovery, order
 * board and timed order state. Row taps and deselection flow back to the owner's SelectCraft. The
 * constructor configures the view at once, and Reload configures it again so the view asks for
 * counts and rows anew.
 */
using Belsavel.Game.OrderBoard;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Supplies the cooking dialog's recipe rows ("CookingRowCell"), one per craft, and hands a
    /// row's selection to the dialog.
    /// </summary>
    public class CookingCollectionViewController : ICollectionViewDataProvider, ICollectionElementCallbackSubscriber
    {
        /// <summary>
        /// Every row has this one size, returned both as preferred and minimum size with no
        /// flexible growth, so rows never stretch.
        /// </summary>
        private static readonly Size kCellSize = new Size(400f, 80f);

        private readonly CookingCollectionView _view;
        private readonly CookingViewController _owner;

        public CookingCollectionViewController(CookingCollectionView view, CookingViewController owner)
        {
            _view = view;
            _owner = owner;
            // Configure registers this object and reloads, so the view can call GetElementsCount
            // and OnSetupElement during construction; _owner must already be assigned here.
            _view.Configure(this);
        }

        public void Reload()
        {
            _view.Configure(this);
        }

        public int GetElementsCount()
        {
            return _owner.Crafts.Count;
        }

        public string GetElementName(int index)
        {
            return "CookingRowCell";
        }

        public Size GetElementSize(int index)
        {
            return kCellSize;
        }

        public Size GetElementMinSize(int index)
        {
            return kCellSize;
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }

        public void OnSetupElement(ICollectionViewElement element)
        {
            // Row indices run from 0 to one less than the count given by GetElementsCount, so each
            // index maps to one craft in the owner's list.
            AppCraftMessage craft = _owner.Crafts[element.Index];
            var discoveries = Singleton<DiscoveryManager>.Instance;
            bool isKnown = discoveries.IsKnown(craft);
            var row = (CookingRowView)element;
            row.Configure(new CookingRowViewConfig
            {
                controller = this,
                craftMessage = craft,
                isUnlocked = craft.IsUnlocked(),
                canCraft = craft.HasPartsInStorage(),
                isKnown = isKnown,
                isInProgress = discoveries.IsInProgress(craft),
                isCraftOrDiscoveryLimitedTime = craft.BaseCraft.releaseEndTime != 0,
                shouldShowMastery = isKnown && craft.masteryLevels.Count > 0,
                shouldShowOrderBoard = OrderBoardManager.Instance.GetCountConsumedByOrderBoard(craft.BaseCraft.product.itemId) > 0,
                shouldShowTimedOrder = Singleton<AppTimedOrdersetManager>.Instance.IsCraftTimedOrder(craft.BaseCraft.craftId),
                lockingQuestId = craft.questId
            });
            // A row shows as selected only when its index equals the owner's selected index, so -1
            // leaves every row unselected.
            row.Selected = element.Index == _owner.SelectedIndex;
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
            ((CookingRowView)element).Cleanup();
        }

        public void OnElementSelected(int index)
        {
            _owner.SelectCraft(index);
        }

        public void DeselectCurrentElement()
        {
            // -1 matches no row index, so the owner's Craft becomes null and no craft is selected.
            _owner.SelectCraft(-1);
        }

        public void DismissDialog()
        {
            _owner.DismissDialog();
        }
    }
}
