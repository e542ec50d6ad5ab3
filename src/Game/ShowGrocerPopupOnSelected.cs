/*
 * On tap, opens the grocer view for this shop, using the grocer inventory model reordered for its
 * cell and item.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;
using Belsavel.UI;
using Belsavel.Grocer;

namespace Belsavel.Game
{
    [RequireComponent(typeof (GrocerShopBehaviour))]
    public class ShowGrocerPopupOnSelected : MonoBehaviour 
    {

        GrocerShopBehaviour _behaviour;
        void Awake()
        {
            _behaviour = gameObject.GetRequiredComponent<GrocerShopBehaviour>();
        }

        private void OnObjectTapEnded(TappableObject tappableObject)
        {
            // The same model is passed as both of the view controller's first two arguments.
            var grocerModel = _behaviour.GetReorderedSharedGrocerModel();
            var viewController = new GrocerViewController(grocerModel, grocerModel, false);
            GrocerViewController.Present(viewController, ViewPresentation.Immediate);
        }
    }
}
