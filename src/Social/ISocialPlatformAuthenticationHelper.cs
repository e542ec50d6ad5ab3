namespace Belsavel.Social
{
    /// <summary>
    /// What the app does once a social network tells whether the player is signed in to it on this
    /// device.
    /// </summary>
    public interface ISocialPlatformAuthenticationHelper
    {
        void OnAuthenticationStateKnown(string network, bool signedIn);
    }
}
