namespace S8Debug.LoggerNameSpace
{
    /// <summary>
    /// The level of a message written through S8Log.
    /// </summary>
    public enum S8LogLevels
    {
        Error
    }
}
