using Belsavel.Core;
using Belsavel.CurrencyShop;

namespace Belsavel.Game
{
    /// <summary>
    /// The coin packages of the currency shop, from the "CoinPackages" key.
    /// </summary>
    public class AppCoinPackageList : GameContextModel<CoinPackageDictionaryMessage, AppCoinPackageList>
    {
    }
}
