using Belsavel.Core;
using Belsavel.Crafting;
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
        /// The coins that serving that many servings earns: the craft's income per serving.
        /// </summary>
        public int IncomeFromServingQuantity(int quantity)
        {
            CraftMessage craft;
            var crafts = AppCraftList.Instance.Data;
            var appCraft = crafts != null && crafts.data.TryGetValue(Counter.craftId, out craft) ? craft as AppCraftMessage : null;
            if (appCraft == null || appCraft.GetYield() <= 0)
            {
                return 0;
            }
            return quantity * appCraft.GetIncome() / appCraft.GetYield();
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
    }
}
