using System;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Crafting;
using Belsavel.Game.ChangeEvents;
using Belsavel.Game.OrderBoard;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The harvest of a cooking craft: the servings go to the order board first, then to the timed
    /// orders, and what is left to an empty counter. When cooked food goes to the order board, the
    /// board is told the food's item id and where it starts flying from.
    /// </summary>
    public class HarvestCookingCraftModel : IHarvestCraftModel
    {
        public static event Action<int, Vector3> OrderBoardFoodFlyingStart = delegate { };

        private const int kNothingToHarvest = -1;
        private const int kNoEmptyCounter = -2;

        private readonly CookingCellBehaviour _appliance;

        public HarvestCookingCraftModel(CookingCellBehaviour appliance)
        {
            _appliance = appliance;
        }

        /// <summary>
        /// kNothingToHarvest while nothing is cooked; kNoEmptyCounter when the order board can't take
        /// all the servings and no counter is empty.
        /// </summary>
        public int ErrorCode()
        {
            if (!_appliance.IsReadyToHarvest())
            {
                return kNothingToHarvest;
            }
            AppCraftMessage craft = _appliance.Craft;
            bool boardTakesAll = OrderBoardManager.Instance.GetCountConsumedByOrderBoard(craft.BaseCraft.product.itemId) >= craft.GetYield();
            return boardTakesAll || EmptyCounter() != null ? 0 : kNoEmptyCounter;
        }

        public bool HarvestCraft()
        {
            if (ErrorCode() < 0)
            {
                return false;
            }
            AppCraftMessage craft = _appliance.Craft;
            int itemId = craft.BaseCraft.product.itemId;
            int servings = OrderBoardManager.Instance.AddOrderItems(itemId, craft.GetYield());
            if (servings < craft.GetYield())
            {
                OrderBoardFoodFlyingStart(itemId, _appliance.transform.position);
            }
            servings = Singleton<AppTimedOrdersetManager>.Instance.FulfillRequirement(itemId, servings);
            if (servings > 0)
            {
                EmptyCounter().PlaceFood(craft.BaseCraft.craftId, servings);
            }
            ChangeEventController.Instance.AddChangeEvent(new HarvestCookingCraftWithOrderBoardChangeEventMessage { cellId = _appliance.CellId });
            _appliance.ClearCraft();
            return true;
        }

        /// <summary>
        /// The counter with the lowest cell id that holds no food; null when there is none.
        /// </summary>
        private static CounterCellBehaviour EmptyCounter()
        {
            CounterCellBehaviour empty = null;
            foreach (CounterCellBehaviour counter in UnityEngine.Object.FindObjectsOfType<CounterCellBehaviour>())
            {
                if (counter.TotalOrderQuantity == 0 && (empty == null || counter.GetComponent<Cell>().CellId < empty.GetComponent<Cell>().CellId))
                {
                    empty = counter;
                }
            }
            return empty;
        }
    }
}
