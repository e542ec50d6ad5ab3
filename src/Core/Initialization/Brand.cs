/*
 * Lists the app's brands; kBrandBelsavel, value zero, is the only one.
 */
namespace Belsavel.Core.Initialization
{
    public enum Brand
    {
        kBrandBelsavel,
    }
}
