/*
 * Returns a bonus amount for the shop item at an index.
 */
namespace Belsavel.Game
{
    public interface ICurrencyShopItemDataSource
    {
        int BonusAmount(int itemIndex);
    }
}
