using System;

namespace Belsavel.Core
{
    /// <summary>
    /// A percentage that may carry a fraction (12.5 for 12.5%), shown as a whole number.
    /// </summary>
    public struct IntPercent
    {
        private readonly float _value;

        public IntPercent(float value)
        {
            _value = value;
        }

        /// <summary>
        /// The percentage rounded to the nearest whole number, halves away from zero (12.5 gives 13).
        /// </summary>
        public int RoundedValue
        {
            get { return (int)Math.Round(_value, MidpointRounding.AwayFromZero); }
        }
    }
}
