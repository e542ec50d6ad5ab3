/*
 * Callbacks for when a decoration gains a wall or leaves its old one.
 */
namespace Belsavel.CellBoard
{
    public interface IWallDecoration
    {
        void OnParentDecoration(WallBlock wall);
        void OnDeparentDecoration(WallBlock oldWall);
    }
}
