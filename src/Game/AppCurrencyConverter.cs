using System;
using Belsavel.Currency;

namespace Belsavel.Game
{
    /// <summary>
    /// Prices speed-ups: the full cost buys the whole duration, and the price falls with the time
    /// still left, counted in whole intervals of timeInterval seconds.
    /// </summary>
    public class AppCurrencyConverter : ICurrencyConverter
    {
        /// <summary>
        /// Cost × intervals left ÷ intervals in the whole duration, rounded up, and at least 1
        /// while any time is left. Examples with a cost of 10 over 600 seconds: 150 seconds left
        /// give 3 (2.5 rounded up), 1 second left gives 1, none left gives 0. Time left beyond the
        /// duration costs the full price, as does any time left on a duration of zero.
        /// </summary>
        public int ProratedFertilizeCost(int maturity, int baseFertilizeCost, int secondsToMaturity, int timeInterval = 1)
        {
            if (secondsToMaturity <= 0 || baseFertilizeCost <= 0)
            {
                return 0;
            }
            if (maturity <= 0 || secondsToMaturity >= maturity)
            {
                return baseFertilizeCost;
            }

            long interval = Math.Max(1, timeInterval);
            long intervalsLeft = (secondsToMaturity + interval - 1) / interval;
            long intervalsTotal = (maturity + interval - 1) / interval;
            return (int)(((long)baseFertilizeCost * intervalsLeft + intervalsTotal - 1) / intervalsTotal);
        }
    }
}
