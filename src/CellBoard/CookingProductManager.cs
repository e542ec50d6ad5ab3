using System.Collections.Generic;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Finds the cooked food on the board.
    /// </summary>
    public class CookingProductManager : Singleton<CookingProductManager>
    {
        /// <summary>
        /// The active counters that hold food.
        /// </summary>
        public List<CounterCellBehaviour> CountersWithFood()
        {
            var counters = new List<CounterCellBehaviour>();
            foreach (CounterCellBehaviour counter in FindObjectsOfType<CounterCellBehaviour>())
            {
                if (counter.TotalOrderQuantity > 0)
                {
                    counters.Add(counter);
                }
            }
            return counters;
        }
    }
}
