namespace Belsavel.Core
{
    /// <summary>
    /// Something a requirement (IRequirementMatcher) can be matched against, such as an item event.
    /// </summary>
    public interface IMatchable
    {
    }
}
