namespace Belsavel.Core.Initialization
{
    /// <summary>
    /// The app's settings, from AppConfigDefaults. The game server's address can be overridden by
    /// the environment variable PROGRAM_SERVER_URL.
    /// </summary>
    public class AppConfig
    {
        public const string kServerUrlVariable = "PROGRAM_SERVER_URL";
        public const string kDefaultServerUrl = "http://127.0.0.1:5080";

        private static AppConfig _instance;

        public static AppConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppConfig();
                }
                return _instance;
            }
        }

        public BuildEnvironment Environment { get; private set; }

        /// <summary>
        /// The server's base URL without a trailing slash; the variable is read on every call.
        /// </summary>
        public string GameServerUrl
        {
            get
            {
                string url = System.Environment.GetEnvironmentVariable(kServerUrlVariable);
                return (string.IsNullOrEmpty(url) ? kDefaultServerUrl : url).TrimEnd('/');
            }
        }

        private AppConfig()
        {
            Environment = AppConfigDefaults.DEFAULT_ENVIRONMENT;
        }
    }
}
