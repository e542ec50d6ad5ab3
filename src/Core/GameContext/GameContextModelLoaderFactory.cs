namespace Belsavel.Core.GameContext
{
    /// <summary>
    /// Holds the loader that the game sets at start, for the GameContextController to run.
    /// </summary>
    public static class GameContextModelLoaderFactory
    {
        private static IGameContextModelLoader _gameContextModelLoader;

        public static void SetGameContextModelLoader(IGameContextModelLoader loader)
        {
            _gameContextModelLoader = loader;
        }

        public static IGameContextModelLoader GetGameContextModelLoader()
        {
            return _gameContextModelLoader;
        }
    }
}
