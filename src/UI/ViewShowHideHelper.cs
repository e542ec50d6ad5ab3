using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Runs a view's show and hide and tells the subscribers, in the order they subscribed. Show
    /// makes the view active and sends show-begin. Hide sends hide-begin and hide-end, makes the
    /// view inactive, sends dismiss, and then lets the view go: a ReusableView goes back to its
    /// ViewManager for reuse, any other view is destroyed.
    /// </summary>
    public class ViewShowHideHelper : MonoBehaviour
    {
        private readonly List<IViewEventSubscriber> _subscribers = new List<IViewEventSubscriber>();
        private bool _isShown;

        /// <summary>
        /// Subscribing twice has no further effect.
        /// </summary>
        public void Subscribe(IViewEventSubscriber subscriber)
        {
            if (subscriber != null && !_subscribers.Contains(subscriber))
            {
                _subscribers.Add(subscriber);
            }
        }

        public void Unsubscribe(IViewEventSubscriber subscriber)
        {
            _subscribers.Remove(subscriber);
        }

        /// <summary>
        /// Does nothing while the view is shown.
        /// </summary>
        internal void Show()
        {
            if (_isShown)
            {
                return;
            }

            _isShown = true;
            gameObject.SetActive(true);
            Notify<IViewShowBeginSubscriber>(s => s.OnViewShowBegin(gameObject));
        }

        /// <summary>
        /// Does nothing unless the view is shown, so a second Hide is harmless.
        /// </summary>
        internal void Hide()
        {
            if (!_isShown)
            {
                return;
            }

            _isShown = false;
            Notify<IViewHideBeginSubscriber>(s => s.OnViewHideBegin(gameObject));
            Notify<IViewHideEndSubscriber>(s => s.OnViewHideEnd(gameObject));
            gameObject.SetActive(false);
            Notify<IViewDismissSubscriber>(s => s.OnViewDismiss(gameObject));

            ReusableView reusableView = GetComponent<ReusableView>();
            if (reusableView != null)
            {
                reusableView.Release();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Subscribers may unsubscribe while being told. One that an earlier subscriber removed,
        /// or a destroyed component, is skipped.
        /// </summary>
        private void Notify<T>(Action<T> call) where T : class
        {
            foreach (IViewEventSubscriber subscriber in _subscribers.ToArray())
            {
                if (!_subscribers.Contains(subscriber) || (subscriber is UnityEngine.Object unityObject && unityObject == null))
                {
                    continue;
                }

                T typed = subscriber as T;
                if (typed != null)
                {
                    call(typed);
                }
            }
        }
    }
}
