/*
 * Shows a dialog saying social features are coming soon. Present queues ShowView. ShowView pauses
 * the canvas snapshot, creates the dialog, configures its view, adds back-button and
 * snapshot-removal behaviors and shows it. OnViewDismiss removes the queued ShowView and
 * unsubscribes, and CloseDialog only hides the dialog.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    public class SocialComingSoonViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private SocialComingSoonView _comingSoonView;

        public static void Present(SocialComingSoonViewController controller, ViewPresentation type)
        {
            ViewPresentationManagerExtensions.Push(Singleton<ViewPresentationManager>.Instance, controller.ShowView, type);
        }

        private void ShowView()
        {
            Snapshotter.MainCanvasSnapshotter.PauseAndDisplay();

            ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager,
                                                 "SocialComingSoonDialog",
                                                 (dialog) =>
                {
                    this._comingSoonView = dialog.GetComponent<SocialComingSoonView>();
                    this._comingSoonView.Configure(this);

                    dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                    dialog.GetOrAddComponent<SnapshotRemovalBehavior>();

                    dialog.SubscribeToViewEvents(this);
                    dialog.Show();
                });
        }

        // implements IViewDismissSubscriber
        public void OnViewDismiss(GameObject view)
        {
            // we've displayed it so we can remove the action responsible for displaying it
            ViewPresentationManagerExtensions.Remove(Singleton<ViewPresentationManager>.Instance, ShowView);
            // Unsubscribes through the ViewShowHideHelper component on the dismissed view.
            view.GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void CloseDialog()
        {
            // Needs the ShowView callback to have already set _comingSoonView.
            _comingSoonView.GetComponent<Dialog>().Hide();
        }
    }
}
