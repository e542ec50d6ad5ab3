using System;

namespace Belsavel.Currency
{
    /// <summary>
    /// Holds the app's currency converter, which the app sets once its shared init has finished.
    /// </summary>
    public static class CurrencyConverterFactory
    {
        private static ICurrencyConverter _converter;

        public static void SetCurrencyConverter(ICurrencyConverter converter)
        {
            _converter = converter;
        }

        public static ICurrencyConverter GetFactory()
        {
            if (_converter == null)
            {
                throw new InvalidOperationException("No currency converter is set yet; the app sets it when its shared init has finished.");
            }
            return _converter;
        }
    }
}
