/*
 * A reward as an array of currency amounts, without the RequiresAll flag that ICurrencyCost has.
 */
namespace Belsavel.Currency
{
    public interface ICurrencyReward
    {
        ICurrencyAmount[] CurrencyAmounts { get; }
    }
}
