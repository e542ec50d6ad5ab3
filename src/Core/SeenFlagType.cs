namespace Belsavel.Core
{
    /// <summary>
    /// The kinds of things the player can have seen; each kind has its own flags.
    /// </summary>
    public enum SeenFlagType
    {
        Item
    }
}
