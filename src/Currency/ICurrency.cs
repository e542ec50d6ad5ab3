namespace Belsavel.Currency
{
    /// <summary>
    /// Basic information about a currency type
    /// </summary>
    public interface ICurrency
    {
        /// <summary>
        /// Id of the currency, currency specific, independent of CurrencyType
        /// </summary>
        int CurrencyId { get; }

        /// <summary>
        /// Name and Thumbnail are display data. CurrencyId identifies the currency.
        /// </summary>
        string Name { get; }
        string Thumbnail { get; }
    }
}
