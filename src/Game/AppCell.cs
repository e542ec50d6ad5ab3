using Belsavel.CellBoard;

namespace Belsavel.Game
{
    /// <summary>
    /// A cell of the game: its message is an AppCellMessage, whose needsTap says that the finished
    /// building waits for the player's tap.
    /// </summary>
    public class AppCell : Cell
    {
        public bool NeedsTap
        {
            get
            {
                var cellInfo = CellInfo as AppCellMessage;
                return cellInfo != null && cellInfo.needsTap;
            }
        }

        public bool IsUnderConstruction()
        {
            return CellInfo.BaseCell.IsUnderConstruction();
        }

        public bool IsBeingBuilt()
        {
            return CellInfo.BaseCell.IsBeingBuilt();
        }

        /// <summary>
        /// A finished building that still waits for its tap is not fully built yet.
        /// </summary>
        public override bool IsFullyBuilt()
        {
            return base.IsFullyBuilt() && !NeedsTap;
        }
    }
}
