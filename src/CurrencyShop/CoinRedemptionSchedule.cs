using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// The coin redemption schedule, from the "CoinRedemptionSchedule" key.
    /// </summary>
    public class CoinRedemptionSchedule : GameContextModel<IntToIntDictionaryMessage, CoinRedemptionSchedule>
    {
    }
}
