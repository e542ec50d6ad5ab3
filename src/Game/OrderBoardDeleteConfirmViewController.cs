/*
 * Present queues ShowView with the ViewPresentationManager. When ShowView runs, it creates the
 * dialog, configures its view with this controller, makes Android back hide it, and subscribes
 * this controller to its events. Dismissal removes the queued ShowView and drops the subscription.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Asks before an order is thrown away: confirming hides the dialog and then calls onConfirm;
    /// closing keeps the order.
    /// </summary>
    public class OrderBoardDeleteConfirmViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private const string kDialogName = "OrderBoardDeleteConfirmDialog";

        private readonly Action _onConfirm;
        private readonly AppOrderSlot _slot;
        private Dialog _dialog;

        public OrderBoardDeleteConfirmViewController(Action onConfirm, AppOrderSlot slot)
        {
            _onConfirm = onConfirm;
            _slot = slot;
        }

        public string OrderName
        {
            get { return _slot.Name; }
        }

        public static void Present(OrderBoardDeleteConfirmViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>(kDialogName, (Dialog dialog) =>
            {
                _dialog = dialog;
                dialog.GetComponent<OrderBoardDeleteConfirmView>().Configure(new OrderBoardDeleteConfirmConfig { controller = this });
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            // _dialog is only set inside the create callback, so this assumes dismissal only comes
            // after ShowView has run.
            _dialog.UnsubscribeToViewEvents(this);
        }

        /// <summary>
        /// Confirm and Close both need _dialog, which stays null until ShowView's callback has run.
        /// </summary>
        public void Confirm()
        {
            _dialog.Hide();
            _onConfirm();
        }

        public void Close()
        {
            _dialog.Hide();
        }
    }
}
