using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Opens the order board dialog, one cell per order slot, and the slider that tells where an
    /// ordered item is made. While a cell animates, the dialog takes no taps.
    /// </summary>
    public class OrderBoardViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private const string kDialogName = "OrderBoardDialog";

        private Dialog _dialog;

        public static void Present(OrderBoardViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>(kDialogName, (Dialog dialog) =>
            {
                // Set first: the cells report their animation state while they are set up.
                _dialog = dialog;
                var collectionViewController = new OrderBoardCollectionViewController(dialog.GetComponentInChildren<OrderBoardCollectionView>(), this);
                OrderBoardCollectionViewController.Present(collectionViewController);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
        }

        public void OnElementAnimationStateChanged(bool isAnimating)
        {
            _dialog.GetComponent<CanvasGroup>().interactable = !isAnimating;
        }

        /// <summary>
        /// A slider naming the appliance that makes the item.
        /// </summary>
        public void ShowItemInfoSlider(AppOrderRequiredItem item)
        {
            MessageSliderViewController.Present(new MessageSliderViewController(item.SourceItemName, item.SourceItemThumbnail), ViewPresentation.Immediate);
        }
    }
}
