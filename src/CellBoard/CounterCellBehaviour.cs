using System;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A counter cell, where cooked food waits to be served to customers.
    /// </summary>
    public class CounterCellBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The servings of food on the counter.
        /// </summary>
        public int TotalOrderQuantity
        {
            get { throw new NotImplementedException("food on counters"); }
        }

        /// <summary>
        /// The coins that serving that many servings earns.
        /// </summary>
        public int IncomeFromServingQuantity(int quantity)
        {
            throw new NotImplementedException("food on counters");
        }

        /// <summary>
        /// Takes that many servings off the counter; false if it can't.
        /// </summary>
        public bool ServeFood(int quantity)
        {
            throw new NotImplementedException("food on counters");
        }
    }
}
