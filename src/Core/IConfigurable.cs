/*
 * Lets an object take configuration data of a generic type T.
 */
namespace Belsavel.Core
{
    public interface IConfigurable<T>
    {
        void Configure( T data );
    }
}
