namespace Belsavel.Currency
{
    /// <summary>
    /// Specifies an ICurrency and a amount for it.
    /// </summary>
    public interface ICurrencyAmount
    {
        int CurrencyId { get; }
        /// <summary>
        /// Amount is a long, so a balance can go past 2,147,483,647, the int limit. CanSpend only
        /// compares and changes nothing. Spend and Gain report success through their result.
        /// </summary>
        long Amount { get; }

        /// <summary>
        /// Intended to ask if I have this much "enough" for wallet check popup
        /// Compares the passed fee with what the receiver has. Does not actually modify anything yet
        /// </summary>
        /// <param name="spentAmount">ICurrencyAmount specifying Cost</param>
        /// <returns>true if it would succceed> Spend(ICurrencyAmount)</returns>
        bool CanSpend(ICurrencyAmount spentAmount);

        /// <summary>
        /// Attempts to spend the passed amount if possible.
        /// If its possible, should be able to EnoughForPurchase or MatchesSuccessfulPurchaseCosts
        /// however many ways a successful spend may happen
        /// </summary>
        /// <param name="spentAmount">ICurrencyAmount specifying Cost, passed in as param for expandability (maybe other currency types + req can also spend this)</param>
        /// <returns>Whether or not the Spend was successful, useful if flow control or ErrorHandling(CanSpend) doesn't handle it</returns>
        bool Spend(ICurrencyAmount spentAmount);

        /// <summary>
        /// Attempts to gain the passed gained amount
        /// </summary>
        /// <param name="gainedAmount">The change in the CurrencyAmount</param>
        /// <returns>Whether or not the gain was successful, useful if flow control or ErrorHandling(CanSpend) doesn't handle it</returns>
        bool Gain(ICurrencyAmount gainedAmount);
    }
}
