/*
 * Present queues ShowView with the ViewPresentationManager. When it runs, ShowView creates the
 * dialog through the main ViewManager, configures its MessageView with this controller, subscribes
 * to the dialog's events and shows it. A press stores its callback and hides the dialog. On
 * dismiss the controller takes ShowView off the queue, unsubscribes and only then runs the stored
 * callback.
 */
using System;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// A dialog with a title, a message and a confirm button (and a cancel button when asked for).
    /// The callback of the button pressed runs once the dialog is dismissed. Null button texts keep
    /// the prefab's labels.
    /// </summary>
    public class MessageViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private const string kDefaultPrefabName = "MessageDialog";

        private readonly string _prefabName;
        private readonly Action _confirmCallback;
        private readonly Action _cancelCallback;
        private Dialog _dialog;
        private Action _pressedCallback;

        public MessageViewController(string title, string message, string prefabName = kDefaultPrefabName,
                                     string confirmButtonText = null, string cancelButtonText = null,
                                     Action confirmCallback = null, Action cancelCallback = null,
                                     bool showCancelButton = false)
        {
            Title = title;
            Message = message;
            _prefabName = prefabName;
            ConfirmButtonText = confirmButtonText;
            CancelButtonText = cancelButtonText;
            _confirmCallback = confirmCallback;
            _cancelCallback = cancelCallback;
            ShowCancelButton = showCancelButton;
        }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public string ConfirmButtonText { get; private set; }
        public string CancelButtonText { get; private set; }
        public bool ShowCancelButton { get; private set; }

        public static void Present(MessageViewController controller, ViewPresentation type)
        {
            // The same instance's ShowView method group is passed here and to Remove in
            // OnViewDismiss; delegates for the same method and target compare equal, so Remove can
            // find the queued entry.
            ViewPresentationManagerExtensions.Push(Singleton<ViewPresentationManager>.Instance, controller.ShowView, type);
        }

        /// <summary>
        /// Shows the dialog at once, outside the presentations' queue.
        /// </summary>
        public static void PresentWithoutViewPresentation(MessageViewController controller)
        {
            controller.ShowView();
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>(_prefabName, (dialog) =>
            {
                // _dialog is set before Configure, so any button press after that finds a dialog
                // to hide.
                _dialog = dialog;
                dialog.GetComponent<MessageView>().Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void Confirm()
        {
            Close(_confirmCallback);
        }

        public void Cancel()
        {
            Close(_cancelCallback);
        }

        private void Close(Action callback)
        {
            // The callback is stored, not run, so that it runs after the dismiss. A second press
            // before the dismiss replaces it.
            _pressedCallback = callback;
            _dialog.Hide();
        }

        // implements IViewDismissSubscriber
        public void OnViewDismiss(GameObject view)
        {
            ViewPresentationManagerExtensions.Remove(Singleton<ViewPresentationManager>.Instance, ShowView);
            view.GetComponent<ViewShowHideHelper>().Unsubscribe(this);

            // The callback is copied and cleared before the call, so it runs once per press even
            // if it presents this controller again. A dismiss without a press, for example from
            // another hide, runs nothing.
            Action callback = _pressedCallback;
            _pressedCallback = null;
            if(callback != null)
            {
                callback();
            }
        }
    }
}
