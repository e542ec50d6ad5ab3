/*
 * Holds the delete-confirmation view controller as configuration for that screen.
 */
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;
using Belsavel.Game.OrderBoard;

namespace Belsavel.Game
{
    public class OrderBoardDeleteConfirmConfig
    {
        public OrderBoardDeleteConfirmViewController controller;
    }
}
