using Belsavel.CellBoard;

namespace Belsavel.Tutorials
{
    /// <summary>
    /// The board cell a tutorial step is about, by the id its message gives.
    /// </summary>
    public class TutorialActionCellInfo
    {
        public TutorialActionCellInfo(TutorialActionMessage message)
        {
            CellId = message.cellId;
        }

        public ulong CellId { get; private set; }

        /// <summary>
        /// Null when no cell on the board has the id.
        /// </summary>
        public Cell GetCell()
        {
            return CellRegistry.Instance.GetCellById(CellId);
        }
    }
}
