/*
 * Hooks the item edit menu's drag-start and drag-end handlers to wall-decoration drag events.
 * DetachEvents removes exactly what AttachEvents adds, so the two calls need to stay paired.
 */
namespace Belsavel.Game
{

using Belsavel.CellBoard;
using Belsavel.Core;

public class AppWallDecoItemEditMenu : AppItemEditMenu
{
    public AppWallDecoItemEditMenu() : base()
    {
    }

    protected override void AttachEvents()
    {
        WallDecoEventManager.OnWallDecoDragStarted += this.HandleDragMovementStarted;
        WallDecoEventManager.OnWallDecoDragEnded += this.HandleDragMovementEnded;
    }

    protected override void DetachEvents()
    {
        WallDecoEventManager.OnWallDecoDragStarted -= this.HandleDragMovementStarted;
        WallDecoEventManager.OnWallDecoDragEnded -= this.HandleDragMovementEnded;
    }
}
}
