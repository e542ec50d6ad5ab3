/*
 * Declares callbacks for a ground block being stored or having its tile switched.
 */
namespace Belsavel.CellBoard
{
    public interface IGroundListener
    {
        void StoredGroundBlock(GroundBlock block);
        void GroundTileSwitched(GroundBlock block);
    }
}
