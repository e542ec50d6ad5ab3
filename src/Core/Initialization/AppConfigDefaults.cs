/*
 * Holds fallback configuration values: environment, game name, suffix, brand, app and content
 * versions, content directory, points, app index and Unity API settings.
 */
namespace Belsavel.Core.Initialization
{
    /// <summary>
    /// This file places defaults that used in AppConfig
    /// </summary>
    public static class AppConfigDefaults
    {
        /// <summary>
        /// Being const, each value is copied into calling code at compile time, so a change takes
        /// effect only after those callers are rebuilt.
        /// </summary>
        public const BuildEnvironment DEFAULT_ENVIRONMENT = BuildEnvironment.kProduction;
        public const string DEFAULT_GAME_NAME = "bakery2";
        public const string DEFAULT_GAME_SUFFIX = "";
        public const Brand DEFAULT_GAME_BRAND = Brand.kBrandBelsavel;
        public const string DEFAULT_VERSION = "1.6.1";
        public const string DEFAULT_CONTENT_VERSION = "1.2";
        public const string DEFAULT_CONTENT_DIRECTORY = "Assets/Resources/Content";
        public const int DEFAULT_POINTS = 0;
        public const int DEFAULT_APP_INDEX = 42;

        public const bool DEFAULT_USE_UNITY_API = false;
        public const string DEFAULT_UNITY_VERSION = "5.3.3p1";
    }
}
