/*
 * Shows the purchase confirmation dialog and runs a caller's completion once it closes. Present
 * queues ShowView with the presentation manager; ShowView creates the dialog and hands this
 * controller to CurrencyShopConfirmationView, whose close button calls Close. OnViewDismiss
 * removes the queued entry, unsubscribes, then invokes the completion if one was given.
 */
using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Tells the player a currency package was bought ("CurrencyShopConfirmationDialog"); the
    /// completion runs once the dialog is gone.
    /// </summary>
    public class CurrencyShopConfirmationViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private const string kPrefabName = "CurrencyShopConfirmationDialog";

        private readonly Action _onComplete;
        private Dialog _dialog;

        public CurrencyShopConfirmationViewController(string imagePath, int amount, bool isGem, Action onComplete)
        {
            ImagePath = imagePath;
            Amount = amount;
            IsGem = isGem;
            _onComplete = onComplete;
        }

        public string ImagePath { get; private set; }

        public int Amount { get; private set; }

        /// <summary>
        /// Stored for readers; the view shown here reads only ImagePath and Amount.
        /// </summary>
        public bool IsGem { get; private set; }

        public static void Present(CurrencyShopConfirmationViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>(kPrefabName, (dialog) =>
            {
                _dialog = dialog;
                dialog.GetComponent<CurrencyShopConfirmationView>().Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void Close()
        {
            _dialog.Hide();
        }

        public void OnViewDismiss(GameObject view)
        {
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
            // The completion is optional and runs last, after this controller has unsubscribed
            // from the dialog.
            if (_onComplete != null)
            {
                _onComplete();
            }
        }
    }
}
