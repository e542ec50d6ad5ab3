/*
 * Drives the dialog shown after a recipe is learned through discovery. It looks up the craft by id
 * and hands its own ShowView to the presentation manager. When the dialog is created, ShowView
 * hides the HUD and gives itself to the view. Its properties read the craft data on each access.
 * On dismissal it restores the HUD, leaves the presentation manager and stops listening to the
 * dialog.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class CookingRecipeLearnedViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private CookingRecipeLearnedView _view;

        protected AppCraftMessage _craftMessage;
        
        public CookingRecipeLearnedViewController(int craftId)
        {
            // This can yield null. Present checks for that and then shows nothing, and every
            // property below assumes the message is not null.
            _craftMessage = Singleton<DiscoveryManager>.Instance.CraftLearnedByDiscovery(craftId);
        }

        public string RecipeImage
        {
            get { return _craftMessage.GetProductItemMessage().CellBoardItem.thumbnail; }
        }
        
        public string RecipeName
        {
            get { return _craftMessage.GetName(); }
        }

        public int RecipeIncome
        {
            get { return _craftMessage.GetIncome(); }
        }

        public int RecipeQuantity
        {
            get { return _craftMessage.GetYield(); }
        }

        public int RecipeTime
        {
            get { return _craftMessage.GetMaturity(); }
        }

        public int RecipeExp
        {
            get { return _craftMessage.BaseCraft.product.xp; }
        }
        
        public static void Present(CookingRecipeLearnedViewController controller, ViewPresentation type)
        {
            if (controller._craftMessage != null)
            {
                // ShowView is handed to the presentation manager instead of being called here. The
                // same method group is later passed to Remove in OnViewDismiss.
                Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
            }
        }
        
        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("CookingRecipeLearnedDialog", (dialog) => {
                // Disable the HUD
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);

                _view = dialog.GetComponent<CookingRecipeLearnedView>();
                // Configure runs before Show, so the view's Start already finds its controller.
                _view.Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }
        
        public void OnViewDismiss(GameObject view)
        {
            // Enable the HUD
            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);

            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        public void CloseDialog()
        {
            _view.GetComponent<Dialog>().Hide();
        }
    }
}
