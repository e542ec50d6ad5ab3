using UnityEngine;
using UnityEngine.Events;

namespace Belsavel.Core.Initialization
{
    /// <summary>
    /// Holds the app's start back until what its features need has loaded: it starts the shared
    /// init and waits for the game data. Then IsFinishedLoading turns true and
    /// OnFeaturesFinishedLoading is raised, once.
    /// </summary>
    public class FeaturePreloader : MonoBehaviour
    {
        public UnityEvent OnFeaturesFinishedLoading = new UnityEvent();

        public bool IsFinishedLoading { get; private set; }

        private void Start()
        {
            // Subscribed after every start object's Awake, so the listeners that subscribed there
            // (AppInit's registrations) run before the features start.
            SharedInit.OnSharedInitFinished += HandleSharedInitFinished;
            SharedInit sharedInit = SharedInit.Instance;
        }

        private void OnDestroy()
        {
            SharedInit.OnSharedInitFinished -= HandleSharedInitFinished;
        }

        private void HandleSharedInitFinished()
        {
            SharedInit.OnSharedInitFinished -= HandleSharedInitFinished;
            IsFinishedLoading = true;
            OnFeaturesFinishedLoading.Invoke();
        }
    }
}
