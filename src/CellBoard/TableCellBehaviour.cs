using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A table cell, where customers sit to eat.
    /// </summary>
    public class TableCellBehaviour : MonoBehaviour
    {
        private const int kChairCategory = 41;

        /// <summary>
        /// A chair stands on a square next to the table, so a customer can sit there.
        /// </summary>
        public bool HasChair
        {
            get
            {
                var table = GetComponent<Cell>().CellInfo.BaseCell;
                foreach (Cell chair in Cell.GetCellsWithCategory(kChairCategory))
                {
                    var seat = chair.CellInfo.BaseCell;
                    int dx = Mathf.Abs(seat.x - table.x), dy = Mathf.Abs(seat.y - table.y);
                    if (dx + dy == 1)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
