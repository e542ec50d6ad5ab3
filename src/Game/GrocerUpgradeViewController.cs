/*
 * Runs the grocer upgrade dialog. It holds a grocer inventory model and that model's upgrade
 * model, and exposes to the view the values it reads and the tap handlers it calls. The
 * constructor subscribes to upgrade-model changes and creates a pool of part cells, with this
 * object as the pool's delegate. Present queues ShowView with the presentation manager; ShowView
 * creates the dialog, hides the HUD and configures the view. The parts container must be set
 * through InitializeItemViewControllers before the pool builds cells. On dismiss, the HUD state,
 * presentation entry, model subscription and view-event subscription are each undone.
 */
using System.Collections.Generic;
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game 
{
    public class GrocerUpgradeViewController : IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
    {
        private GrocerUpgradeView _upgradeView;
        private RectTransform _partsContainer;
        private ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;

        private GrocerElementInventoryModel _grocerModel;
        private GrocerUpgradeModel _upgradeModel;

        /// <summary>
        /// Indexed by the grocer's DisplayOrder in UpgradeSoundFileName, so the entry order decides
        /// which grocer gets which sound.
        /// </summary>
        private string[] kGrocerUpgradeSounds = new string[]
													{
														"sfx_grocer_upgrade.ogg", 
														"sfx_fruit_upgrade.ogg", 
														"sfx_drygood_upgrade.ogg"
                                                    };

        public GrocerUpgradeViewController(GrocerElementInventoryModel inModel)
        {
            _grocerModel = inModel;
            _upgradeModel = _grocerModel.UpgradeModel;
            // Paired with the removal in OnViewDismiss; while subscribed, every model change
            // reruns Refresh.
            _upgradeModel.UpgradeModelChanged += OnUpgradeModelChanged;

            // The pool calls back into PoolCount, MakePoolableViewController and
            // ConfigurePoolableViewController on this instance.
            _partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
        }

        public static void Present(GrocerUpgradeViewController controller, ViewPresentation type)
        {
            // ShowView is passed as a method delegate; OnViewDismiss removes the same method, so
            // the queued entry matches.
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("GrocerUpgradeDialog", (Dialog dialog) => {
                // Balanced by Remove(HUDStack.State.Hidden) in OnViewDismiss.
                HUDStack.Instance.Push(HUDStack.State.Hidden);
                _upgradeView = dialog.GetComponent<GrocerUpgradeView>();
                _upgradeView.Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                // Needed for OnViewDismiss to be called when this dialog goes away.
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        private void Refresh()
        {
            // The pool is refreshed first so the cells match the current PartsForUpgrade before
            // the view rereads this controller.
            _partsNeededViewControllerPool.Refresh();
            _upgradeView.Configure(this);
        }

        public void OnViewDismiss(GameObject view)
        {
            _partsNeededViewControllerPool.Clear();
            HUDStack.Instance.Remove(HUDStack.State.Hidden);
            ViewPresentationManager.Instance.Remove(ShowView);
            _upgradeModel.UpgradeModelChanged -= OnUpgradeModelChanged;
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this); 
        }

        public PartsNeededItemViewController MakePoolableViewController(int index)
        {
            // Called by the pool for indexes 0 to PoolCount - 1; cells are parented under the
            // container stored by InitializeItemViewControllers.
            return new PartsNeededItemViewController(_partsContainer.gameObject, _upgradeModel.PartsForUpgrade[index], "AppPartsNeededItemCell");
        }

        public void ConfigurePoolableViewController(PartsNeededItemViewController viewController, int index)
        {
            // Reuses an existing cell for the part at a new index instead of creating one.
            viewController.Part = _upgradeModel.PartsForUpgrade[index];
        }

        public int PoolCount
        {
            get
            {
                return _upgradeModel.PartsForUpgrade.Count;
            }
        }

        public void CloseDialog()
        {
            _upgradeView.GetComponent<Dialog>().Hide();
        }

        public void InitializeItemViewControllers(RectTransform partsContainer)
        {
            _partsContainer = partsContainer;
            _partsNeededViewControllerPool.Refresh();
        }

        private void OnUpgradeModelChanged(GrocerUpgradeModel sender)
        {
            Refresh();
        }

        public string GrocerName
        {
            get
            {
                return _grocerModel.GrocerName;
            }
        }

        public int BuyAllCost
        {
            get
            {
                return _upgradeModel.BuyAllCost;
            }
        }

        public bool NeedsParts
        {
            get
            {
                return _upgradeModel.NeedsParts;
            }
        }

        public bool NeedsOnlyCurrency
        {
            get
            {
                return _upgradeModel.PartsForUpgrade.NeedsOnlyCurrency;
            }
        }

        public int MaxStock
        {
            get
            {
                return _grocerModel.MaxStock;
            }
        }

        public int UpgradedMaxStock 
        {
            get 
            {
                return _upgradeModel.UpgradedMaxStock;
            }
        }

        public string UpgradeInfoText
        {
            get
            {
                // The argument is the stock gain: with MaxStock 20 and UpgradedMaxStock 30, the
                // format string receives 10.
                return string.Format(AppSharedStrings.GrocerUpgradeInfoString, UpgradedMaxStock - MaxStock);
            }
        }

        public string UpgradeSoundFileName
        {
            get
            {
                // A DisplayOrder of 1 picks "sfx_fruit_upgrade.ogg"; any order of 3 or more falls
                // back to index 0.
                if (_grocerModel.DisplayOrder < kGrocerUpgradeSounds.Length)
                {
                    return kGrocerUpgradeSounds[_grocerModel.DisplayOrder];
                }

                return kGrocerUpgradeSounds[0];
            }
        }

        public void OnBuyAllTapped()
        {
            // The view is refreshed only when the purchase reports success.
            if (_upgradeModel.BuyAllParts() == true)
            {
                Refresh();
            }
        }

        public void OnUpgradeTapped()
        {
            // The upgrade is applied before the dialog is hidden.
            _grocerModel.UpgradeCellItem();
            CloseDialog();
        }

        public void OnInfoTapped()
        {    
            PartsInfoViewController controller = new PartsInfoViewController();
            // Opens the parts info screen immediately on top of this dialog.
            PartsInfoViewController.Present(controller, ViewPresentation.Immediate);
        }
    }
}
