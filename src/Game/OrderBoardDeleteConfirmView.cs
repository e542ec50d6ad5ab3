/*
 * Fills the delete-confirm dialog with the order name from its controller and forwards the confirm
 * and close buttons to that controller.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The question whether to throw an order away, naming the order.
    /// </summary>
    public class OrderBoardDeleteConfirmView : MonoBehaviour, IConfigurable<OrderBoardDeleteConfirmConfig>
    {
        [SerializeField]
        private FontController _orderNameLabel;

        private OrderBoardDeleteConfirmViewController _controller;

        public void Configure(OrderBoardDeleteConfirmConfig config)
        {
            _controller = config.controller;
            // The name is read once here from the controller's slot and is not updated later.
            _orderNameLabel.text = _controller.OrderName;
        }

        public void OnConfirmPressed()
        {
            _controller.Confirm();
        }

        public void OnClosePressed()
        {
            _controller.Close();
        }
    }
}
