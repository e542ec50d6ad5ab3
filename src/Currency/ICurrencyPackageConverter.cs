using System.Collections.Generic;
using Belsavel.Items;

namespace Belsavel.Currency
{
    /// <summary>
    /// Provides methods to convert FavorCoins to other currencies via boosts and 
    /// other packages, and vice versa.
    /// </summary>
    public interface ICurrencyPackageConverter
    {
        /// <summary>
        /// All three take the quantity still needed in one currency type, so they can be called
        /// together for the same shortfall.
        /// </summary>
        int FavorCostForCurrency(int quantityNeeded, CurrencyType currencyType);

        int RewardAmountForCurrency(int quantityNeeded, CurrencyType currencyType);

        IEnumerable<ItemMessage> PurchaseListForCurrency(int quantityNeeded, CurrencyType currencyType);

    }
}
