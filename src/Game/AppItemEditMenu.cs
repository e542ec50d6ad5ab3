using Belsavel.CellBoard;

namespace Belsavel.Game
{
    /// <summary>
    /// The edit menu of an item being placed. It subscribes to its drag events on construction
    /// (AttachEvents) and tells, through IsDragging, whether the item is being dragged.
    /// </summary>
    public class AppItemEditMenu
    {
        public AppItemEditMenu()
        {
            AttachEvents();
        }

        public bool IsDragging { get; private set; }

        protected virtual void AttachEvents()
        {
        }

        protected virtual void DetachEvents()
        {
        }

        protected void HandleDragMovementStarted(IEditableItem item)
        {
            IsDragging = true;
        }

        protected void HandleDragMovementEnded(IEditableItem item)
        {
            IsDragging = false;
        }
    }
}
