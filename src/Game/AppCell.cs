using Belsavel.CellBoard;
using UnityEngine;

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
        /// The box that takes the cell's taps stands this high over its square.
        /// </summary>
        public void SetItemColliderHeight(float height)
        {
            BoxCollider box = gameObject.GetOrAddComponent<BoxCollider>();
            box.size = new Vector3(box.size.x, height, box.size.z);
            box.center = new Vector3(box.center.x, height / 2f, box.center.z);
        }

        /// <summary>
        /// The box that takes the cell's taps becomes the given one's (its loaded item's).
        /// </summary>
        public void SetItemBoundingVolume(BoxCollider volume)
        {
            BoxCollider box = gameObject.GetOrAddComponent<BoxCollider>();
            box.center = volume.center;
            box.size = volume.size;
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
