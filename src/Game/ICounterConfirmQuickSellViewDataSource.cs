namespace Belsavel.Game
{
    /// <summary>
    /// An interface for views confirming the quick sell action for a CounterCellBehavior.
    /// Null checks for all methods should occur before calling.
    /// </summary>
    public interface ICounterConfirmQuickSellViewDataSource
    {
        /// <summary>
        /// Read-only. ItemSocialCost and ItemFavorCost are separate prices shown next to the reward
        /// value.
        /// </summary>
        string ItemThumbnail { get; }
        string ItemName { get; }
        int ItemRewardValue { get; }
        int ItemCount { get; }
        int ItemSocialCost { get; }
        int ItemFavorCost { get; }
    }
}
