using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// The "processing" spinner dialog shown while the game waits for the store or the server.
    /// One is up at a time: presenting one dismisses the one before, and Dismiss hides the last
    /// one presented, even if its view has not loaded yet.
    /// </summary>
    public class ProcessingViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private static ProcessingViewController _current;

        private readonly string _prefabName;
        private Dialog _dialog;
        private bool _isLoading;
        private bool _isDismissed;

        public ProcessingViewController(string prefabName)
        {
            _prefabName = prefabName;
        }

        public static void Present(ProcessingViewController controller, ViewPresentation type)
        {
            Dismiss();
            _current = controller;
            ViewPresentationManagerExtensions.Push(Singleton<ViewPresentationManager>.Instance, controller.ShowView, type);
        }

        /// <summary>
        /// Does nothing when no spinner is presented.
        /// </summary>
        public static void Dismiss()
        {
            if(_current != null)
            {
                ProcessingViewController controller = _current;
                _current = null;
                controller.Hide();
            }
        }

        private void ShowView()
        {
            _isLoading = true;
            ViewManagerRegistry.MainViewManager.Create<Dialog>(_prefabName, (dialog) =>
            {
                _isLoading = false;
                _dialog = dialog;
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
                if(_isDismissed)
                {
                    dialog.Hide();
                }
            });
        }

        private void Hide()
        {
            _isDismissed = true;
            if(_dialog != null)
            {
                _dialog.Hide();
            }
            else if(_isLoading == false)
            {
                // Still waiting to be presented: it never will be.
                ViewPresentationManagerExtensions.Remove(Singleton<ViewPresentationManager>.Instance, ShowView);
            }
        }

        // implements IViewDismissSubscriber
        public void OnViewDismiss(GameObject view)
        {
            ViewPresentationManagerExtensions.Remove(Singleton<ViewPresentationManager>.Instance, ShowView);
            view.GetComponent<ViewShowHideHelper>().Unsubscribe(this);
            _dialog = null;
        }
    }
}
