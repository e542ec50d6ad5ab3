/*
 * Queues a message slider with the view presentation manager and hides it when the player closes
 * it or presses its action. Present pushes ShowView, which reuses or creates the prefab's view,
 * configures it from this controller and shows it with this controller subscribed to its events.
 * Close and PerformAction hide the view. OnViewDismiss then takes ShowView off the presentation
 * queue, unsubscribes and runs the stored action, if any.
 */
using System;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// A slider with a message and an icon, hidden by a press or after the time its prefab sets.
    /// With an action, it also has a button that hides it and then runs the action.
    /// </summary>
    public class MessageSliderViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private const string kPrefabName = "MessageSlider";

        private readonly string _prefabName;
        private readonly Action _action;
        private ReusableView _view;
        private Action _pressedCallback;

        public MessageSliderViewController(string message, string iconName)
            : this(kPrefabName, message, iconName, null, null)
        {
        }

        /// <summary>
        /// Subclasses pass their own prefab name here. The public constructor passes the plain
        /// prefab with no action and no button text, so ActionButtonText stays null.
        /// </summary>
        protected MessageSliderViewController(string prefabName, string message, string iconName, Action action, string actionButtonText)
        {
            _prefabName = prefabName;
            Message = message;
            IconName = iconName;
            _action = action;
            ActionButtonText = actionButtonText;
        }

        public string Message { get; private set; }
        public string IconName { get; private set; }

        /// <summary>
        /// Null when the slider has no action button.
        /// </summary>
        public string ActionButtonText { get; private set; }

        public static void Present(MessageSliderViewController controller, ViewPresentation type)
        {
            ViewPresentationManagerExtensions.Push(Singleton<ViewPresentationManager>.Instance, controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>(_prefabName, (view) =>
            {
                _view = view;
                view.GetComponent<MessageSliderView>().Configure(this);
                view.SubscribeToViewEvents(this);
                view.Show();
            });
        }

        public void Close()
        {
            Close(null);
        }

        public void PerformAction()
        {
            Close(_action);
        }

        /// <summary>
        /// The view must have loaded first, because _view is set only in ShowView's callback. The
        /// callback is held until OnViewDismiss, so the action runs after the slider has finished
        /// hiding.
        /// </summary>
        private void Close(Action callback)
        {
            _pressedCallback = callback;
            _view.Hide();
        }

        // implements IViewDismissSubscriber
        public void OnViewDismiss(GameObject view)
        {
            ViewPresentationManagerExtensions.Remove(Singleton<ViewPresentationManager>.Instance, ShowView);
            view.GetComponent<ViewShowHideHelper>().Unsubscribe(this);

            // Cleared before it runs, so a later dismiss of this view without a press runs
            // nothing.
            Action callback = _pressedCallback;
            _pressedCallback = null;
            if(callback != null)
            {
                callback();
            }
        }
    }
}
