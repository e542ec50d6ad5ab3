using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Event for gaining Quantity of an item, matched by ItemId.
    /// </summary>
    internal class GainItemEvent : IItemMatchable, IEvent
    {
        public GainItemEvent(int itemId, int quantity)
        {
            ItemId = itemId;
            Quantity = quantity;
        }

        public int ItemId { get; set; }

        public int Quantity { get; set; }

        public string GetEventIdentifier()
        {
            return "GainItem";
        }
    }
}
