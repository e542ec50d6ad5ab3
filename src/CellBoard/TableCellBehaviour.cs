using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A table cell, where customers sit to eat: one customer at a time holds it (its
    /// reservation), and the food it eats shows on it.
    /// </summary>
    public class TableCellBehaviour : MonoBehaviour
    {
        private const int kChairCategory = 41;

        private NPC _reservation;
        private GameObject _food;

        /// <summary>
        /// A chair stands on a square next to the table, so a customer can sit there.
        /// </summary>
        public bool HasChair
        {
            get
            {
                var table = GetComponent<Cell>();
                foreach (Cell chair in Cell.GetCellsWithCategory(kChairCategory))
                {
                    if (chair.IsBeside(table))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The NPC the table is kept for; null when it is free.
        /// </summary>
        public NPC NPCHoldingReservation
        {
            get { return _reservation; }
        }

        /// <summary>
        /// Keeps the table for the NPC, unless another holds it.
        /// </summary>
        public void ReserveForNPC(NPC npc)
        {
            if (_reservation == null)
            {
                _reservation = npc;
            }
        }

        public void UnreserveFromNPC(NPC npc)
        {
            if (_reservation == npc)
            {
                _reservation = null;
            }
        }

        /// <summary>
        /// Shows the food item on the table.
        /// </summary>
        public void PlaceFood(int itemId)
        {
            RemoveFood();
            gameObject.GetOrAddComponent<ItemInstantiator>().InstantiateItem(itemId, food => _food = food);
        }

        public void RemoveFood()
        {
            if (_food != null)
            {
                Destroy(_food);
                _food = null;
            }
        }
    }
}
