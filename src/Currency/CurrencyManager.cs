// Balances: the player's "UserInfo" message (Belsavel.Game.AppUserInfoMessage) holds them, one
// field per currency: Coins (CurrencyType.Coins, alias Cash, Money), Gems (CurrencyType.Gems,
// alias Gem, Favor, FAVOR, Hard) and Foodlist3 (CurrencyType.Foodlist3). The server applies a
// change event's spend or grant to the same fields of its player's "UserInfo".
using System;
using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.Currency
{
    /// <summary>
    /// The player's balance of each currency, read from the "UserInfo" key. Spending and earning
    /// change the local balance only; the caller queues the change event that tells the server.
    /// </summary>
    public class CurrencyManager : GameContextModel<AppUserInfoMessage, CurrencyManager>
    {
        private const string kUserInfoKey = "UserInfo";

        /// <summary>
        /// Raised after a balance changed here, with the currency and its new balance.
        /// </summary>
        public static event Action<CurrencyType, int> OnCurrencyChanged = delegate { };

        /// <summary>
        /// Prices a shortfall in gems; the app sets it at start.
        /// </summary>
        public ICurrencyPackageConverter currencyPackageConverter;

        protected override string DefaultKey
        {
            get { return kUserInfoKey; }
        }

        public bool CheckIfUserCanAfford(int amount, CurrencyType currencyType)
        {
            return GetBalance(currencyType) >= amount;
        }

        /// <summary>
        /// How much is lacking to pay amount; 0 when the balance covers it.
        /// </summary>
        public int CurrencyMissing(int amount, CurrencyType currencyType)
        {
            return Math.Max(0, amount - GetBalance(currencyType));
        }

        /// <summary>
        /// Takes amount from the balance; refused (false, nothing changes) when the balance is short.
        /// </summary>
        public bool SpendCurrency(int amount, CurrencyType currencyType)
        {
            if (!CheckIfUserCanAfford(amount, currencyType))
            {
                return false;
            }
            SetBalance(currencyType, GetBalance(currencyType) - amount);
            return true;
        }

        public void AddCurrency(int amount, CurrencyType currencyType)
        {
            SetBalance(currencyType, GetBalance(currencyType) + amount);
        }

        /// <summary>
        /// The player's balance; 0 before the player's data has arrived.
        /// </summary>
        public int GetBalance(CurrencyType currencyType)
        {
            if (Data == null)
            {
                return 0;
            }
            switch (currencyType)
            {
                case CurrencyType.Coins: return Data.Coins;
                case CurrencyType.Gems: return Data.Gems;
                default: return Data.Foodlist3;
            }
        }

        private void SetBalance(CurrencyType currencyType, int balance)
        {
            switch (currencyType)
            {
                case CurrencyType.Coins: Data.Coins = balance; break;
                case CurrencyType.Gems: Data.Gems = balance; break;
                default: Data.Foodlist3 = balance; break;
            }
            OnCurrencyChanged(currencyType, balance);
        }
    }
}
