/*
 * Reports buy, restock and unlock actions for the item at an index.
 */
namespace Belsavel.Game
{
    public interface IGrocerItemListener
    {
        void OnPurchaseItemBuy(int itemIndex);
        void OnPurchaseItemRestock(int itemIndex);
        void OnPurchaseItemUnlock(int itemIndex);
    }
}
