namespace Belsavel.Core.SocialSignOn
{
    /// <summary>
    /// Holds the app's maker of social user profiles, which the app sets at start.
    /// </summary>
    public static class SocialUserProfileFactory
    {
        private static ISocialUserProfileFactory _factory;

        public static void SetSocialUserProfileFactory(ISocialUserProfileFactory factory)
        {
            _factory = factory;
        }
    }
}
