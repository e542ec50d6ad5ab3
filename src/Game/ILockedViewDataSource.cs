namespace Belsavel.Game
{
    public interface ILockedViewDataSource
    {
        string LockedMessageHeader { get; }
        string LockedMessage { get; }

        string GuideName { get; }
        string GuideThumbnail { get; }
        string GuideJobName { get; }

        /// <summary>
        /// I need a higher expansion to meet this requirement
        /// </summary>
        bool HasExpansionRequirement { get; }
        /// <summary>
        /// Only meaningful when HasExpansionRequirement is true. For example, a UserExpansionCount
        /// of 2 with a MinExpansion of 3 leaves IsExpansionRequirementMet false.
        /// </summary>
        int MinExpansion { get; }
        int UserExpansionCount { get; }
        bool IsExpansionRequirementMet { get; }

        /// <summary>
        /// I need a higher level to meet this requirement
        /// </summary>
        int MinLevel { get; }

        bool IsLevelRequirementMet { get; }

        void OnCloseDialog();
    }
}
