namespace Belsavel.Currency
{
    /// <summary>
    /// A utility service for converting between currency and other measure(s)
    /// </summary>
    public interface ICurrencyConverter
    {
        /// <summary>
        /// The cost scales with the time still left. timeInterval defaults to 1.
        /// </summary>
        int ProratedFertilizeCost(int maturity, int baseFertilizeCost, int secondsToMaturity, int timeInterval = 1);
    }
}
