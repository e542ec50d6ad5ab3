namespace Belsavel.Rewards
{
    /// <summary>
    /// Something the player gets: Apply gives it, the rest describe it to the reward views.
    /// </summary>
    public interface IReward
    {
        void Apply();

        string DisplaySpriteName();

        /// <summary>
        /// A larger sprite for the reward views; null or empty when the reward has none.
        /// </summary>
        string DisplaySpriteNameLarge { get; set; }

        string DisplayText();

        int Count();
    }
}
