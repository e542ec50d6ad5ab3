using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A chair cell: its seat is a waypoint for customers, at the table beside it.
    /// </summary>
    public class ChairCellBehaviour : MonoBehaviour
    {
        private const int kTableCategory = 40;

        private void Awake()
        {
            NPCWaypoint.Create<ChairNPCWaypoint>(transform, NPCWaypointType.Chair, Vector3.zero);
        }

        /// <summary>
        /// The table on a square next to the chair; null when there is none.
        /// </summary>
        public TableCellBehaviour Table
        {
            get
            {
                var chair = GetComponent<Cell>();
                foreach (Cell table in Cell.GetCellsWithCategory(kTableCategory))
                {
                    if (table.IsBeside(chair))
                    {
                        return table.GetComponent<TableCellBehaviour>();
                    }
                }
                return null;
            }
        }
    }
}
