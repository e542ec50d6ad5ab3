namespace Belsavel.Game
{
    /// <summary>
    /// Registers the app's hooks (IHook) with the values they change. The app defines no hook, so
    /// there is nothing to register: every value keeps the one its object returns.
    /// </summary>
    public static class AppHooks
    {
        public static void RegisterHooks()
        {
        }
    }
}
