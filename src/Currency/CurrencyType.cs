namespace Belsavel.Currency
{
    /// <summary>
    /// The player's currencies. Callers name a currency in several ways (coins are also cash and
    /// money, gems are also favor and hard currency); each alias has the value of its currency.
    /// </summary>
    public enum CurrencyType
    {
        Coins = 0,
        Cash = Coins,
        Money = Coins,
        Gems = 1,
        Gem = Gems,
        Favor = Gems,
        FAVOR = Gems,
        Hard = Gems,
        Foodlist3 = 2
    }
}
