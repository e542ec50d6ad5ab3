using System.Collections.Generic;
using System.Linq;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The cells on the board by cell id. BoardManager registers each cell it places and
    /// unregisters it when it leaves the board.
    /// </summary>
    public class CellRegistry : Singleton<CellRegistry>
    {
        private readonly Dictionary<ulong, Cell> _cells = new Dictionary<ulong, Cell>();

        /// <summary>
        /// The cells on the board.
        /// </summary>
        public IEnumerable<Cell> Cells
        {
            get { return _cells.Values.Where(cell => cell != null).ToList(); }
        }

        /// <summary>
        /// The cell with the id; null when no cell on the board has it.
        /// </summary>
        public Cell GetCellById(ulong cellId)
        {
            Cell cell;
            return _cells.TryGetValue(cellId, out cell) && cell != null ? cell : null;
        }

        internal void Register(Cell cell)
        {
            _cells[cell.CellId] = cell;
        }

        internal void Unregister(Cell cell)
        {
            Cell registered;
            if (_cells.TryGetValue(cell.CellId, out registered) && registered == cell)
            {
                _cells.Remove(cell.CellId);
            }
        }
    }
}
