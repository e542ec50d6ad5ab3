/*
 * Shows a locked-content dialog for a timed order set, with its text and requirement values read
 * from the behaviour passed to the constructor. Present queues ShowView with the presentation
 * manager. When ShowView runs, it snapshots the main canvas and creates the dialog. The creation
 * callback hides the HUD, configures the view with this controller as its data source and shows
 * the dialog. OnCloseDialog hides the dialog, and OnViewDismiss undoes the HUD push, removes the
 * queued ShowView, unsubscribes and clears the dialog reference.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;

namespace Belsavel.Game
{
    public class TimedOrderSetLockedViewController : ILockedViewDataSource, IViewEventSubscriber, IViewDismissSubscriber
    {
        /// <summary>
        /// Set only in the creation callback and cleared in OnViewDismiss, so OnCloseDialog is
        /// valid only while the dialog is shown.
        /// </summary>
        private Dialog _lockedViewDialog;
        private AppTimedOrderSetBehaviour _behaviour;
    
        public TimedOrderSetLockedViewController(AppTimedOrderSetBehaviour behaviour)
        {
            _behaviour = behaviour;
        }
        
        public static void Present(TimedOrderSetLockedViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }
        
        private void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();            
            ViewManagerRegistry.MainViewManager.Create<Dialog>("LevelLockedDialog", (Dialog dialog) =>
            {   
                // Pushed here and removed in OnViewDismiss; each show must be matched by one
                // dismiss or the Hidden state stays on the HUD stack.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
                _lockedViewDialog = dialog;
                var view = dialog.GetComponent<LevelLockedView>();
                view.Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });       
        }
        
        public void OnViewDismiss(GameObject view)
        {
            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
            // Passing the same ShowView method group that Present pushed lets the manager match
            // and drop this entry.
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            _lockedViewDialog.UnsubscribeToViewEvents(this);
            _lockedViewDialog = null;
        }
    
        public string LockedMessageHeader
        {
            get { return _behaviour.LockedMessageHeader; }
        }
        
        public string LockedMessage
        {
            get { return _behaviour.LockedMessage; }
        }

        public string GuideName
        {
            get { return _behaviour.GuideName; }
        }

        public string GuideThumbnail
        {
            get { return _behaviour.GuideThumbnail; }
        }

        public string GuideJobName
        {
            get { return _behaviour.GuideJobName; }
        }

        /// <summary>
        /// The expansion requirement is reported as absent and met, whatever the behaviour's
        /// MinExpansion and UserExpansionCount are.
        /// </summary>
        public bool HasExpansionRequirement
        {
            get { return false; }
        }

        public int MinExpansion
        {
            get { return _behaviour.MinExpansion; }
        }

        public int UserExpansionCount
        {
            get { return _behaviour.UserExpansionCount; }
        }

        public bool IsExpansionRequirementMet
        {
            get { return true; }
        }

        public int MinLevel
        {
            get { return _behaviour.MinLevel; }
        }

        public bool IsLevelRequirementMet
        {
            get { return _behaviour.IsLevelRequirementMet; }
        }       
        
        public void OnCloseDialog()
        {
            _lockedViewDialog.Hide();
        }
    }
}
