/*
 * A value pack entry with a name, an integer amount and an image.
 */
namespace Belsavel.Game
{
    public interface IValuePackItem
    {
        string Name { get; }
        int Amount { get; }
        string Image { get; }
    }
}
