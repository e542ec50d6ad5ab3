using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Event for tapping a special (loot) customer's CTA, matched by the customer's item id.
    /// </summary>
    internal class TapLootCustomerCTATimesEvent : IItemMatchable, IEvent
    {
        public TapLootCustomerCTATimesEvent(int customerItemId)
        {
            ItemId = customerItemId;
        }

        public int ItemId { get; set; }

        public string GetEventIdentifier()
        {
            return "TapLootCustomerCTATimes";
        }
    }
}
