using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Tutorials
{
    /// <summary>
    /// Records the app's pauses and resumes while the tracked tutorial plays, as crash-report
    /// breadcrumbs, so a report tells where in the tutorial the player left the app. It removes
    /// itself once that tutorial no longer plays.
    /// </summary>
    public class TutorialAppEventBehaviour : MonoBehaviour
    {
        public int TrackedTutorialId { get; set; }

        private void Update()
        {
            if (TutorialManager.Instance.IsPlayingTutorial(TrackedTutorialId) == false)
            {
                Destroy(this);
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (TutorialManager.Instance.IsPlayingTutorial(TrackedTutorialId))
            {
                BugsnagExtensions.Instance.LeaveBreadcrumb("Tutorial " + TrackedTutorialId + (pauseStatus ? ": app paused" : ": app resumed"));
            }
        }
    }
}
