namespace Belsavel.Game
{
    /// <summary>
    /// Registers the app's criteria (ICriterion) under the names that content refers to. The app
    /// defines no criterion, so there is nothing to register.
    /// </summary>
    public static class AppCriteria
    {
        public static void RegisterCriteria()
        {
        }
    }
}
