namespace Belsavel.Core
{
    /// <summary>
    /// A matchable of one key and its value.
    /// </summary>
    public class KeyValueMatchable : IMatchable
    {
    }
}
