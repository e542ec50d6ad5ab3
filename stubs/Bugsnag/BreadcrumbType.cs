// Stand-in for the Bugsnag crash reporter: the kinds of breadcrumb that src/ leaves.
namespace BugsnagUnity
{
    public enum BreadcrumbType
    {
        Manual,
        State
    }
}
