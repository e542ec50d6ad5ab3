namespace Belsavel.Core
{
    /// <summary>
    /// Defines the type of parameter available for animation playback
    /// purposes. 
    /// </summary>
    public enum ParameterType
    {
        /// <summary>
        /// Picks which setter applies: integer, float, boolean or trigger.
        /// </summary>
        Int,
        Float,
        Bool,
        Trigger
    }
}
