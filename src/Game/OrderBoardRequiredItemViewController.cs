/*
 * Pooled controller for one order requirement. Present instantiates the "OrderBoardRequiredItem"
 * prefab under the parent object, and the load callback stores the view and configures it through
 * Refresh. Refresh does nothing until that view exists, and Dismiss destroys it. The root view
 * controller is optional and is used only to open the item info slider.
 */
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    public class OrderBoardRequiredItemViewController :
        IPoolableViewController
    {
        GameObject _parentObject;
        OrderBoardRequiredItemView _view;
        OrderBoardViewController _rootViewController;

        public OrderBoardRequiredItemViewController(GameObject parentObject, AppOrderRequiredItem orderItem, OrderBoardViewController rootViewController = null)
        {
            _parentObject = parentObject;
            _rootViewController = rootViewController;
            OrderRequiredItem = orderItem;
        }

        public AppOrderRequiredItem OrderRequiredItem { get; set; }

        /// <summary>
        /// For example, required 5 and fulfilled 3 leave 2 remaining, so the result is true.
        /// Fulfilled equal to or above required gives false.
        /// </summary>
        public bool InItemProgress
        {
            get
            {
                var remainingCount = OrderRequiredItem.RequiredCount - OrderRequiredItem.FulfilledCount;
                return remainingCount > 0;
            }
        }

        public void Present()
        {
            ShowView();
        }    

        public void Refresh()
        {
            // Skipped while the prefab is still loading. The load callback calls Refresh
            // afterward, so the view shows whatever OrderRequiredItem holds at that moment.
            if (_view != null)
            {
                _view.Configure(new OrderBoardRequiredItemViewConfig { controller = this, fulfilledQuantity = OrderRequiredItem.FulfilledCount, requiredQuantity = OrderRequiredItem.RequiredCount, recipeImageURL = OrderRequiredItem.Thumbnail });
            }
        }

        public void Dismiss()
        {
            if (_view != null)
            {
                MonoBehaviour.Destroy(_view.gameObject);
                _view = null;
            }
        }

        void ShowView()
        {
            PrefabLoader.InstantiateOnObject(_parentObject, "OrderBoardRequiredItem", (obj) => 
            {
                _view = obj.GetComponent<OrderBoardRequiredItemView>();
                Refresh();
            }, string.Empty);
        }

        /// <summary>
        /// Does nothing when the controller was built without a root view controller.
        /// </summary>
        public void ShowItemInfoSlider()
        {
            if (_rootViewController != null)
            {
                _rootViewController.ShowItemInfoSlider(OrderRequiredItem);
            }
        }
    }
}
