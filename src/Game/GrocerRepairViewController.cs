/*
 * Presents the grocer repair dialog through the presentation queue, feeds it from the grocer
 * behaviour, and fills its parts list through a pool of part-row controllers sized by the
 * behaviour's parts list. The view calls InitializeItemViews with its container, and that must
 * happen before the pool builds rows, because each new row is created under that container. Buying
 * all parts rebuilds the config and rows on success, or offers gems for the shortfall. A
 * successful repair hides the dialog. Dismissal clears the pool and removes the currency HUD
 * state.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The repair dialog of a grocer under construction: its parts (one row each, built once the
    /// view hands over its container), buying the missing ones with gems (a shortfall offers gems)
    /// and the repair, which starts the building and closes the dialog.
    /// </summary>
    public class GrocerRepairViewController : IAppRepairViewDelegate, IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
    {
        private readonly GrocerShopBehaviour _behaviour;
        private readonly ViewControllerPool<PartsNeededItemViewController> _partsPool;
        private Dialog _dialog;
        private AppRepairView _view;
        private RectTransform _partsContainer;

        public GrocerRepairViewController(GrocerShopBehaviour behaviour)
        {
            _behaviour = behaviour;
            _partsPool = new ViewControllerPool<PartsNeededItemViewController>(this);
        }

        public static void Present(GrocerRepairViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("AppRepairDialog", (Dialog dialog) =>
            {
                // The currency HUD state pushed here is removed in OnViewDismiss, pairing each
                // shown dialog with one dismissal.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);
                _dialog = dialog;
                _view = dialog.GetComponent<AppRepairView>();
                ConfigureView();
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        private void ConfigureView()
        {
            // Also called after a successful buy-all, so the needs-parts flags and the buy-all
            // cost are rebuilt from the behaviour's current parts.
            _view.Configure(new AppRepairViewConfig()
            {
                appRepairViewDelegate = this,
                isPartsNeeded = _behaviour.NeedsParts,
                isOnlyCurrencyNeeded = _behaviour.PartsForRepair.NeedsOnlyCurrency,
                buyAllCost = _behaviour.BuyAllCost,
                headerName = _behaviour.ItemName,
                unlockDescription = _behaviour.GuideName
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // The pool is cleared before unsubscribing, releasing this dialog's part rows.
            _partsPool.Clear();
            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
        }

        public void InitializeItemViews(RectTransform itemViewsContainer)
        {
            _partsContainer = itemViewsContainer;
            // The container has to be stored before Refresh, because MakePoolableViewController
            // creates new rows under it.
            _partsPool.Refresh();
        }

        public void OnBuyAll()
        {
            if (_behaviour.BuyAllParts())
            {
                ConfigureView();
                _partsPool.Refresh();
            }
            else
            {
                // On failure, BuyAllPartsCurrencyMissing gives the shortfall shown in the
                // not-enough-gems dialog.
                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(_behaviour.BuyAllPartsCurrencyMissing), ViewPresentation.Immediate);
            }
        }

        public void OnRepair()
        {
            if (_behaviour.RepairItem())
            {
                _dialog.Hide();
            }
        }

        public void OnShowPartInfo()
        {
            PartsInfoViewController.Present(new PartsInfoViewController(), ViewPresentation.Immediate);
        }

        public void OnCloseDialog()
        {
            _dialog.Hide();
        }

        public PartsNeededItemViewController MakePoolableViewController(int index)
        {
            // A new row is built for the part at its index; reused rows only get their part
            // reassigned below, and PoolCount sets how many rows exist.
            return new PartsNeededItemViewController(_partsContainer.gameObject, _behaviour.PartsForRepair[index], "AppPartsNeededItemCell");
        }

        public void ConfigurePoolableViewController(PartsNeededItemViewController viewController, int index)
        {
            viewController.Part = _behaviour.PartsForRepair[index];
        }

        public int PoolCount
        {
            get { return _behaviour.PartsForRepair.Count; }
        }
    }
}
