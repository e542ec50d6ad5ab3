using BugsnagUnity;

namespace Belsavel.Core
{
    /// <summary>
    /// The app's calls into the crash reporter. Breadcrumbs mark the steps a crash report shows
    /// leading up to the crash; critical events mark the app's major states (preload start and end,
    /// failed setup).
    /// </summary>
    public class BugsnagExtensions : Singleton<BugsnagExtensions>
    {
        public void LeaveBreadcrumb(string message)
        {
            Bugsnag.LeaveBreadcrumb(message, BreadcrumbType.Manual);
        }

        public void LeaveCriticalEvent(string message)
        {
            Bugsnag.LeaveBreadcrumb(message, BreadcrumbType.State);
        }
    }
}
