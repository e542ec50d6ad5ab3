namespace Belsavel.Currency
{
    /// <summary>
    /// Specifies an array of cost in the form of ICurrencyAmount
    /// if RequiresAll is true, all ICurrencyAmount are met.
    /// else only 1 ICurrencyAmount needs to be met
    /// </summary>
    public interface ICurrencyCost
    {
        ICurrencyAmount[] CurrencyAmounts { get; }
        /// <summary>
        /// For example, with costs of coins 50 and gems 2, false means either one suffices.
        /// </summary>
        bool RequiresAll { get; }
    }
}
