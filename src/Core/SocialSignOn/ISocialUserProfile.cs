namespace Belsavel.Core.SocialSignOn
{
    /// <summary>
    /// Defines well-known properties of a social user's profile.
    /// </summary>
    /// <remarks>
    /// Since governing server code is designed by a monolithic architecture, and social companion servers
    /// have their own data structures, this interface does not exactly mirror the data structures seen
    /// on either signOn methods or the users api. Implementations of this interface should serve as adapters
    /// to the data structures as they are and not assume anything about the server's data structures
    /// moving into the future. They are not tidy, and that is okay.
    /// </remarks>
    public interface ISocialUserProfile
    {
        /// <summary>
        /// Gets whether or not the user is the current profile.
        /// </summary>
        bool IsCurrentProfile { get; }

        /// <summary>
        /// Gets the account identifier for the user on the social network.
        /// </summary>
        string AccountId { get; }

        /// <summary>
        /// Gets the full network name for this profile.
        /// </summary>
        string NetworkDisplayName { get; }

        /// <summary>
        /// Gets the short network name for this profile.
        /// </summary>
        string Network { get; }

    }
}
