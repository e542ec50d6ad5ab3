namespace Belsavel.Core
{
    /// <summary>
    /// Knows where the game's assets come from. Initialize registers the loader of the assets that
    /// ship with the app (the Resources folder); AssetManager initializes the registry on first
    /// use when the app has not done so yet.
    /// </summary>
    public class AssetRegistry : Singleton<AssetRegistry>
    {
        private const string kLocalLoaderName = "Resources";

        private IAssetLoader _localLoader;

        public IAssetLoader LocalLoader
        {
            get
            {
                Initialize();
                return _localLoader;
            }
        }

        /// <summary>
        /// Calls after the first do nothing.
        /// </summary>
        public void Initialize()
        {
            if (_localLoader == null)
            {
                _localLoader = new ResourcesLoader(kLocalLoaderName);
            }
        }
    }
}
