/*
 * A harvest call whose bool result pairs with the ErrorCode inherited from IErrorTracker.
 */
using Belsavel.ErrorHandling;

namespace Belsavel.Crafting
{
    public interface IHarvestCraftModel : IErrorTracker
    {
        bool HarvestCraft();
    }
}
