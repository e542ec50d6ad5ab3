namespace Belsavel.Core
{
    /// <summary>
    /// Defines actions that the stack listeners can perform. 
    /// </summary>
    public enum ListenerStackActionType
    {
        Push,
        Pop,
        /// <summary>
        /// Remove takes a listener out of any position, unlike Pop, which works only on the top.
        /// </summary>
        Remove
    }
}
