/*
 * A single call that refreshes an object's billboard.
 */
namespace Belsavel.Core
{
    public interface IBillboard
	{
        void UpdateBillboard();
    }
}
