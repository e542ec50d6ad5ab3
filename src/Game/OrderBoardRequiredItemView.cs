/*
 * View for one required item in an order. Configure shows the completion mark when the controller
 * reports nothing left to fulfil, and starts an asynchronous load of the recipe image from the
 * config's URL. Pressing the recipe asks the controller to open the item info slider.
 */
using System;
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Game.OrderBoard;

namespace Belsavel.Game
{
    public class OrderBoardRequiredItemViewConfig
    {
        public OrderBoardRequiredItemViewController     controller;
        /// <summary>
        /// Set by the controller from the requirement's thumbnail.
        /// </summary>
        public String                                   recipeImageURL;
        public int                                      fulfilledQuantity;
        public int                                      requiredQuantity;
    }

    public class OrderBoardRequiredItemView : MonoBehaviour,
        IConfigurable<OrderBoardRequiredItemViewConfig>
    {
        [SerializeField]
        Image                                   _recipeImage;
        [SerializeField]
        Image                                   _completeImage;

        OrderBoardRequiredItemViewController     _controller;

        public void Configure(OrderBoardRequiredItemViewConfig config)
        {
            _controller = config.controller;
            // Completion comes from the controller's InItemProgress, not from the quantity fields
            // in the config, which this view does not read.
            bool entryIsComplete = !config.controller.InItemProgress;
            _completeImage.gameObject.SetActive(entryIsComplete);
            _recipeImage.AsyncLoadSprite(config.recipeImageURL);
        }

        public void OnRecipePressed()
        {
            _controller.ShowItemInfoSlider();
        }
    }
}
