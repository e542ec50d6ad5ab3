/*
 * Presents the refresh confirmation dialog for a given favor cost and passes the player's
 * confirmation on to a listener. Present queues ShowView. Its creation callback hides the HUD,
 * gives the view the cost and the private ConfirmRefresh callback, and shows the dialog.
 * Confirming hides the dialog first and then calls the listener. OnViewDismiss restores the HUD
 * and removes the queued entry.
 */
using System;
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class TimedOrderSetRefreshConfirmViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        Action _listenerOnConfirmRefresh = () => { };

        TimedOrderSetRefreshConfirmView _view;
        Dialog _dialog;
        int _favorCost;

        public TimedOrderSetRefreshConfirmViewController(int favorCost)
        {
            _favorCost = favorCost;
        }
        public Action ListenerOnConfirmRefresh
        {
            // A null assignment is replaced by a no-op so ConfirmRefresh can call the listener
            // without a check.
            set { _listenerOnConfirmRefresh = value ?? (() => { }); }
        }
        public static void Present(TimedOrderSetRefreshConfirmViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("TimedOrderSetRefreshDialog", (Dialog dialog) =>
            {
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
                _view = dialog.GetComponent<TimedOrderSetRefreshConfirmView>();
                _view.Configure(new TimedOrderSetRefreshConfirmData() { favorCost = _favorCost, ConfirmRefresh = ConfirmRefresh});

                _dialog = dialog;
                _dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                _dialog.SubscribeToViewEvents(this);
                _dialog.Show();
            });
        }

        void Dismiss()
        {
            // Guards against a call made before the creation callback has stored the dialog.
            if (_dialog != null)
            {
                _dialog.Hide();
            }
        }

        public void OnViewDismiss(GameObject view)
        {
            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            // The dialog is taken from the dismissed view object rather than from _dialog, which
            // stays set after dismissal.
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        void ConfirmRefresh()
        {
            Dismiss();
            _listenerOnConfirmRefresh();
        }
    }
}
