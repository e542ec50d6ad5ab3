/*
 * Callbacks for wall tile swaps, which pass both old and new blocks, and for decorations added or
 * removed.
 */
namespace Belsavel.CellBoard
{
    public interface IWallListener
    {
        void WallTileSwitched(WallBlock oldBlock, WallBlock newBlock);

        void WallDecoAdded(IEditableItem deco);
        void WallDecoRemoved(IEditableItem deco);
    }
}
