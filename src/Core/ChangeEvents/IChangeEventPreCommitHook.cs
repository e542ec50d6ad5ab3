namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// Definition of an interface for a class that performs additional actions before a change event is
    /// committed to the database.
    /// </summary>
    public interface IChangeEventPreCommitHook
    {
        /// <summary>
        /// Performs additional actions on a change event message before it is committed. Since the
        /// change event message may need to be modified to fit within the constraints of a storage
        /// blob, the returned change event message should be used for commits rather than the
        /// change event message passed into this function.
        /// 
        /// NOTE: This function will not necessarily happen in the same order as change events are
        /// created, and should not assume that the expected change event version is the next version
        /// number. The change event should be checked for its version number before assigning a
        /// a version number based on the game database version number.
        /// </summary>
        /// <param name="eventMessage">The change event message which would be committed to the database.
        /// Only change events containing an entity ID should be used with this hook.</param>
        /// <param name="eventVersion">The proposed version number stored for commit to the database.
        /// The returned change event message should contain this version number rather than the
        /// version number within the change event message passed into the function.</param>
        /// <returns>The edited change event message which is to be committed to the database.</returns>
        IChangeEvent EditChangeEventBeforeSubmit(IChangeEvent eventMessage, uint eventVersion);
    }
}
