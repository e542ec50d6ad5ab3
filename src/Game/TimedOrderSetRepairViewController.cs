/*
 * Runs the repair dialog for a timed order set. It configures the shared repair view from an
 * IAppTimedOrderSetRepairUI, fills a pool of parts-needed cells, and turns the view's button
 * callbacks into purchase and repair calls on that interface. Present queues ShowView, whose
 * creation callback pushes the currency HUD state and configures and shows the dialog.
 * InitializeItemViews supplies the cell container, and the pool then asks this class for a count,
 * new controllers and per-index configuration. Buying all parts refreshes the view on success and
 * opens a not-enough-gems dialog on failure; a successful repair closes the dialog.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.JalneLio;

#pragma warning disable 219

namespace Belsavel.Game
{
    public class TimedOrderSetRepairViewController : IAppRepairViewDelegate, IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
    {
        AppRepairView _appRepairView;
        RectTransform _partsContainer;
        /// <summary>
        /// Created once in the constructor with this controller as its delegate, so the same pool
        /// serves every show; it is cleared in OnViewDismiss.
        /// </summary>
        ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;
        Dialog _appRepairViewDialog;
        IAppTimedOrderSetRepairUI _behaviour;
        
        public TimedOrderSetRepairViewController(IAppTimedOrderSetRepairUI behaviour)
        {
            _behaviour = behaviour;
            _partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
        }        
                
        public static void Present(TimedOrderSetRepairViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }
        
        void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("AppRepairDialog", (Dialog dialog) =>
            {           
                // Pushes the Currency HUD state, which OnViewDismiss removes; the two calls must
                // stay paired.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);
                _appRepairViewDialog = dialog;
                _appRepairView = (AppRepairView) _appRepairViewDialog.GetComponent(typeof(AppRepairView));          
                _appRepairView.Configure(new AppRepairViewConfig() {
                    appRepairViewDelegate = this, 
                    isPartsNeeded = _behaviour.NeedsParts,
                    isOnlyCurrencyNeeded = _behaviour.PartsForRepair.NeedsOnlyCurrency,
                    buyAllCost = _behaviour.BuyAllPartsCost,
                    headerName = AppSharedStrings.TimedOrderSetRepairHeaderString,
                    unlockDescription = AppSharedStrings.TimedOrderSetRepairUnlockInfoString
                });

                _appRepairViewDialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();     
                _appRepairViewDialog.SubscribeToViewEvents(this);
                _appRepairViewDialog.Show();
            });
        }

        /// <summary>
        /// Rebuilds the config from the behaviour's current values after a purchase, then refreshes
        /// the pool so the parts cells follow the new state.
        /// </summary>
        void Refresh()
        {
            _appRepairView.Configure (new AppRepairViewConfig() {
                appRepairViewDelegate = this, 
                isPartsNeeded = _behaviour.NeedsParts,
                isOnlyCurrencyNeeded = _behaviour.PartsForRepair.NeedsOnlyCurrency, 
                buyAllCost = _behaviour.BuyAllPartsCost,
                headerName = AppSharedStrings.TimedOrderSetRepairHeaderString,
                unlockDescription = AppSharedStrings.TimedOrderSetRepairUnlockInfoString
            });
            _partsNeededViewControllerPool.Refresh();
        }     
        
        public void OnViewDismiss(GameObject view)
        {            
            // Empties the pool when the dialog goes away; the pool object itself is kept for a
            // later show.
            _partsNeededViewControllerPool.Clear();
            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            // Only the view reference is cleared; the dialog reference is still needed on the next
            // line to unsubscribe.
            _appRepairView = null;
            _appRepairViewDialog.UnsubscribeToViewEvents(this);
        }

        public void OnCloseDialog()
        {
            CloseDialog();
        }

        public void InitializeItemViews(RectTransform itemViewsContainer)
        {
            // Stored before the pool refresh because MakePoolableViewController parents new cells
            // under this container.
            _partsContainer = itemViewsContainer;
            _partsNeededViewControllerPool.Refresh();
        }

        public void OnBuyAll()
        {
            // The buy-all click is tracked only when a timed-order track data entry exists; the
            // purchase goes ahead either way.
            var trackData = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);
            if (trackData != null)
            {
                trackData.ChannelName = "Unlock";
                trackData.ViewName = "UnlockDialog";
                trackData.Action = "Click";
                trackData.Send();
            }
            
            if (_behaviour.BuyAllRepairParts())
            {
                Refresh();
            }
            else
            {
                // On failure, the gems dialog gets the cost of just the missing parts, not the
                // full BuyAllPartsCost shown on the button.
                var cost = _behaviour.BuyAllMissingPartsCost;
                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(cost), ViewPresentation.Immediate);
            }
        }
        
        public void OnRepair()
        {
            // Closes only when RepairItem succeeds; on false the dialog stays open unchanged.
            if (_behaviour.RepairItem())
            {
                CloseDialog();
            }
        }
        
        public void OnShowPartInfo()
        {
            PartsInfoViewController.Present(new PartsInfoViewController(), ViewPresentation.Immediate);
        }
        
        void CloseDialog()
        {           
            _appRepairViewDialog.Hide();
        }
        
        /// <summary>
        /// Index runs from 0 to PoolCount-1; with three parts, indexes 0, 1 and 2 each get a cell
        /// for PartsForRepair[0..2].
        /// </summary>
        public PartsNeededItemViewController MakePoolableViewController(int index)
        {
            return new PartsNeededItemViewController(_partsContainer.gameObject, _behaviour.PartsForRepair[index], "AppPartsNeededItemCell");
        }
        
        public void ConfigurePoolableViewController(PartsNeededItemViewController viewController, int index)
        {
            // A reused controller is pointed at the part for its current index instead of being
            // rebuilt.
            viewController.Part = _behaviour.PartsForRepair[index];
        }
        
        public int PoolCount
        {
            get { return _behaviour.PartsForRepair.Count; }
        }
    }
}
