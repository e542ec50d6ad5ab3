namespace Belsavel.UI
{
    /// <summary>
    /// A side of a UI object, as seen on screen.
    /// </summary>
    public enum Direction
    {
        UP,
        DOWN,
        LEFT,
        RIGHT
    }
}
