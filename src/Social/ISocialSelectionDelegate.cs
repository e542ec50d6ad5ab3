namespace Belsavel.Social
{
    /// <summary>
    /// Keeps the ids that the player selects in a list of social requests.
    /// </summary>
    public interface ISocialSelectionDelegate
    {
        void AddSelectedSocialId(string socialId);
        void RemoveSelectedSocialId(string socialId);
    }
}
