/*
 * Steps to the previous or the next grocer model.
 */
namespace Belsavel.Game
{
    public interface IGrocerInventoryDelegate
    {
        void OnPrevGrocerModel();
        void OnNextGrocerModel();
    }
}
