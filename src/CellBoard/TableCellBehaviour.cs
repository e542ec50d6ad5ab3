using System;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A table cell, where customers sit to eat.
    /// </summary>
    public class TableCellBehaviour : MonoBehaviour
    {
        /// <summary>
        /// A chair stands at the table, so a customer can sit there.
        /// </summary>
        public bool HasChair
        {
            get { throw new NotImplementedException("tables and chairs"); }
        }
    }
}
