using System.Collections.Generic;

namespace Belsavel.Social
{
    /// <summary>
    /// Passes the sign-in states that the social networks' handlers report to the app's
    /// authentication helper. A state reported before the helper is set waits for it, since the
    /// app sets the helper after starting the networks.
    /// </summary>
    public class SocialPlatformUtils
    {
        private static SocialPlatformUtils _instance;

        private readonly List<KeyValuePair<string, bool>> _waitingStates = new List<KeyValuePair<string, bool>>();
        private ISocialPlatformAuthenticationHelper _authenticationHelper;

        public static SocialPlatformUtils Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SocialPlatformUtils();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Starts afresh: the helper and the states of an earlier start are dropped.
        /// </summary>
        public void Initialize()
        {
            _authenticationHelper = null;
            _waitingStates.Clear();
        }

        public void SetSocialPlatformAuthenticationHelper(ISocialPlatformAuthenticationHelper helper)
        {
            _authenticationHelper = helper;
            List<KeyValuePair<string, bool>> states = new List<KeyValuePair<string, bool>>(_waitingStates);
            _waitingStates.Clear();
            foreach (KeyValuePair<string, bool> state in states)
            {
                ReportAuthenticationState(state.Key, state.Value);
            }
        }

        public void ReportAuthenticationState(string network, bool signedIn)
        {
            if (_authenticationHelper == null)
            {
                _waitingStates.Add(new KeyValuePair<string, bool>(network, signedIn));
            }
            else
            {
                _authenticationHelper.OnAuthenticationStateKnown(network, signedIn);
            }
        }
    }
}
