using Belsavel.Currency;

namespace Belsavel.Items
{
    /// <summary>
    /// Makes the parts of constructions: part items and currency parts.
    /// </summary>
    public class ConstructablePartFactory
    {
        /// <summary>
        /// The items that stand for the currencies have ids from here on, one per CurrencyType value.
        /// </summary>
        private const int kCurrencyItemIdBase = 1000000;

        private static readonly ConstructablePartFactory _factory = new ConstructablePartFactory();

        public static ConstructablePartFactory GetFactory()
        {
            return _factory;
        }

        public static int CurrencyItemId(CurrencyType currencyType)
        {
            return kCurrencyItemIdBase + (int)currencyType;
        }

        public ConstructablePart MakeConstructablePart(int itemId, int quantity)
        {
            return new ConstructablePart(itemId, quantity);
        }

        public ConstructablePart MakeCurrencyPart(CurrencyType currencyType, int amount)
        {
            return new ConstructablePart(CurrencyItemId(currencyType), amount, currencyType);
        }
    }
}
