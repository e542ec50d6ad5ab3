using System.Collections.Generic;
using System.Linq;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;
using Belsavel.CurrencyShop;
using Belsavel.Items;

namespace Belsavel.Game
{
    /// <summary>
    /// Converts gems (favor) into coins through the coin redemption schedule: each entry of
    /// CoinRedemptionSchedule gives its key in coins for its value in gems. A shortfall is covered
    /// by the smallest entry that gives enough coins. Other currencies and shortfalls beyond the
    /// largest entry have no package: cost and reward are 0. No items are bought.
    /// </summary>
    public class AppCurrencyPackageConverter : ICurrencyPackageConverter
    {
        public int FavorCostForCurrency(int quantityNeeded, CurrencyType currencyType)
        {
            KeyValuePair<int, int>? package = PackageFor(quantityNeeded, currencyType);
            return package.HasValue ? package.Value.Value : 0;
        }

        public int RewardAmountForCurrency(int quantityNeeded, CurrencyType currencyType)
        {
            KeyValuePair<int, int>? package = PackageFor(quantityNeeded, currencyType);
            return package.HasValue ? package.Value.Key : 0;
        }

        public IEnumerable<ItemMessage> PurchaseListForCurrency(int quantityNeeded, CurrencyType currencyType)
        {
            return Enumerable.Empty<ItemMessage>();
        }

        private static KeyValuePair<int, int>? PackageFor(int quantityNeeded, CurrencyType currencyType)
        {
            IntToIntDictionaryMessage schedule = CoinRedemptionSchedule.Instance.Data;
            if (currencyType != CurrencyType.Coins || quantityNeeded <= 0 || schedule == null)
            {
                return null;
            }

            foreach (KeyValuePair<int, int> entry in schedule.data.OrderBy(e => e.Key))
            {
                if (entry.Key >= quantityNeeded)
                {
                    return entry;
                }
            }
            return null;
        }
    }
}
