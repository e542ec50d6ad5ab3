namespace Belsavel.ErrorHandling
{
    /// <summary>
    /// Callers test for a negative code. Zero means the last operation succeeded.
    /// </summary>
    public interface IErrorTracker
    {
        /// <summary>
        /// Gets the error code from executing an operation.
        /// </summary>
        /// <returns>
        /// Returns zero (0) if no error exists, negative number if there is an error.
        /// </returns>
        int ErrorCode();
    }
}
