/*
 * Paired hooks for an object being reused and for it being stored.
 */
namespace Belsavel.Core
{
    public interface IRecyclable
    {
        void OnReuse();
        void OnStore();
    }
}
