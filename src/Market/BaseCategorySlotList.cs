using Belsavel.Core;

namespace Belsavel.Market
{
    /// <summary>
    /// A model of the shop's category slots that sees each slot as TSlot.
    /// </summary>
    public class BaseCategorySlotList<TSlot, TSelf> : GameContextModel<CategorySlotDictionaryMessage, TSelf>
        where TSlot : CategorySlotMessage
        where TSelf : BaseCategorySlotList<TSlot, TSelf>
    {
        public bool ContainsKey(int slotIndex)
        {
            return Data != null && Data.data.ContainsKey(slotIndex);
        }

        public TSlot this[int slotIndex]
        {
            get { return (TSlot)Data.data[slotIndex]; }
        }
    }
}
