using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Crafting;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A counter cell, where cooked food waits to be served to customers: the servings of the
    /// craft in the cell's data.
    /// </summary>
    public class CounterCellBehaviour : MonoBehaviour
    {
        private static readonly Vector3 kWaypointPosition = Vector3.back * Cell.kSquareSize;

        private void Awake()
        {
            NPCWaypoint.Create<NPCWaypoint>(transform, NPCWaypointType.BakerCounter, kWaypointPosition);
        }

        private BaseCellMessage Counter
        {
            get { return GetComponent<Cell>().CellInfo.BaseCell; }
        }

        /// <summary>
        /// The servings of food on the counter.
        /// </summary>
        public int TotalOrderQuantity
        {
            get { return Counter.servings; }
        }

        /// <summary>
        /// The item of the food on the counter; 0 when it is empty.
        /// </summary>
        public int SecondaryItemId
        {
            get
            {
                AppCraftMessage craft = Craft;
                return craft == null ? 0 : craft.BaseCraft.product.itemId;
            }
        }

        /// <summary>
        /// Puts the servings of the craft's food on the counter.
        /// </summary>
        public void PlaceFood(int craftId, int servings)
        {
            Counter.craftId = craftId;
            Counter.servings = servings;
        }

        /// <summary>
        /// The coins that serving that many servings earns: the craft's income per serving.
        /// </summary>
        public int IncomeFromServingQuantity(int quantity)
        {
            AppCraftMessage appCraft = Craft;
            if (appCraft == null || appCraft.GetYield() <= 0)
            {
                return 0;
            }
            return quantity * appCraft.GetIncome() / appCraft.GetYield();
        }

        private AppCraftMessage Craft
        {
            get { return AppCraftList.Instance.LoadById(Counter.craftId); }
        }

        /// <summary>
        /// Takes that many servings off the counter, one change event each; false if it can't.
        /// </summary>
        public bool ServeFood(int quantity)
        {
            BaseCellMessage counter = Counter;
            if (quantity <= 0 || quantity > counter.servings)
            {
                return false;
            }
            for (int i = 0; i < quantity; i++)
            {
                ChangeEventController.Instance.AddChangeEvent(new ServeFoodChangeEventMessage { cellId = counter.cellId });
            }
            counter.servings -= quantity;
            if (counter.servings == 0)
            {
                counter.craftId = 0;
            }
            return true;
        }

        /// <summary>
        /// Serves all the food on the counter at once, for its coins.
        /// </summary>
        public void Fertilize()
        {
            int servings = TotalOrderQuantity;
            int coins = IncomeFromServingQuantity(servings);
            if (ServeFood(servings))
            {
                CurrencyManager.Instance.AddCurrency(coins, CurrencyType.Coins);
            }
        }
    }
}
