/*
 * Present queues ShowView with the presentation manager, and ShowView builds the dialog
 * asynchronously. Once the dialog exists, ShowView wires the view and its item grid, then
 * subscribes to the static storage and upgrade events, so any shop change redraws the open dialog.
 * OnViewDismiss undoes ShowView step by step: the event handlers, the currency HUD state, the
 * queued presentation and any upgrade highlight. The prev and next buttons move the shop index
 * through the delegate and then redraw, because CurrentModel reads the index afresh on every use.
 */
using System;
using Belsavel.Actions;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The grocer dialog: the current shop of the data source with its ingredient grid, stepping
    /// to the other ready shops, and the shop's upgrade. It follows every change of a shop's
    /// storage or level. Opened while the shop's storage is full, the storage-full slider comes
    /// with it.
    /// </summary>
    public class GrocerViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        /// <summary>
        /// Raised as any grocer dialog goes.
        /// </summary>
        public static event Action OnGrocerClosed = delegate { };

        /// <summary>
        /// Read for the current shop index, the shop models and the storage check; the HUD passes
        /// the same grocer model here and as the delegate.
        /// </summary>
        private readonly IGrocerInventoryDataSource _dataSource;
        private readonly IGrocerInventoryDelegate _delegate;
        /// <summary>
        /// Tells ShowView to highlight the upgrade button; the highlight is undone on dismiss.
        /// </summary>
        private readonly bool _highlightUpgrade;
        /// <summary>
        /// Set only inside ShowView's callback, so OnCloseTapped and OnViewDismiss rely on the
        /// dialog having been created first.
        /// </summary>
        private Dialog _dialog;
        private GrocerView _view;
        private GrocerElementCollectionViewController _itemsController;
        private GameActionHighlightTransform _highlightAction;

        public GrocerViewController(IGrocerInventoryDataSource dataSource, IGrocerInventoryDelegate grocerDelegate, bool highlightUpgrade)
        {
            _dataSource = dataSource;
            _delegate = grocerDelegate;
            _highlightUpgrade = highlightUpgrade;
        }

        public static void Present(GrocerViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        public IGrocerInventoryDataSource DataSource
        {
            get { return _dataSource; }
        }

        public GrocerElementInventoryModel CurrentModel
        {
            // Loaded anew on each read, so a change of CurrentShopIndex made by the delegate shows
            // up on the next Refresh.
            get { return _dataSource.LoadGrocerModel(_dataSource.CurrentShopIndex); }
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("GrocerDialog", (Dialog dialog) =>
            {
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);
                _dialog = dialog;
                _view = dialog.GetComponent<GrocerView>();
                // Must exist before Refresh, which reloads it with the current model.
                _itemsController = new GrocerElementCollectionViewController(_view.Items);
                Refresh();
                // The events are static, so these handlers stay attached, and keep this controller
                // reachable, until OnViewDismiss removes them.
                GrocerElementInventoryModel.GrocerStorageUpdated += OnGrocerModelChanged;
                GrocerElementInventoryModel.GrocerModelUpgraded += OnGrocerModelChanged;
                if (_highlightUpgrade)
                {
                    _highlightAction = new GameActionHighlightTransform(_view.UpgradeButton);
                    _highlightAction.Execute();
                }
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
                // Checked only after Show, so the storage-full slider follows the shown grocer
                // dialog; its close callback does nothing.
                if (_dataSource.IsStorageOverCapacity())
                {
                    StorageFullViewController.Present(new StorageFullViewController(delegate { }), ViewPresentation.Immediate);
                }
            });
        }

        private void Refresh()
        {
            _view.Configure(this);
            _itemsController.Reload(CurrentModel);
        }

        /// <summary>
        /// The changed model is ignored; a change to any shop redraws the current shop.
        /// </summary>
        private void OnGrocerModelChanged(GrocerElementInventoryModel model)
        {
            Refresh();
        }

        public void OnViewDismiss(GameObject view)
        {
            GrocerElementInventoryModel.GrocerStorageUpdated -= OnGrocerModelChanged;
            GrocerElementInventoryModel.GrocerModelUpgraded -= OnGrocerModelChanged;
            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);
            // Takes this controller's ShowView entry out of the presentation manager, pairing with
            // the Push in Present.
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            if (_highlightAction != null)
            {
                _highlightAction.Undo();
                _highlightAction = null;
            }
            _dialog.UnsubscribeToViewEvents(this);
            OnGrocerClosed();
        }

        public void OnPrevTapped()
        {
            // The delegate moves the current shop index; Refresh then shows the new shop.
            _delegate.OnPrevGrocerModel();
            Refresh();
        }

        public void OnNextTapped()
        {
            _delegate.OnNextGrocerModel();
            Refresh();
        }

        public void OnUpgradeTapped()
        {
            // The upgrade dialog gets the shop model as it stands now; a finished upgrade comes
            // back here through GrocerModelUpgraded.
            GrocerUpgradeViewController.Present(new GrocerUpgradeViewController(CurrentModel), ViewPresentation.Immediate);
        }

        public void OnCloseTapped()
        {
            _dialog.Hide();
        }
    }
}
