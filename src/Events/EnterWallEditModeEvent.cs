using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Asks the board to enter wall edit mode with the wall item ItemId.
    /// </summary>
    internal class EnterWallEditModeEvent : IItemMatchable, IEvent
    {
        public EnterWallEditModeEvent(int itemId)
        {
            ItemId = itemId;
        }

        public int ItemId { get; set; }

        public string GetEventIdentifier()
        {
            return "EnterWallEditMode";
        }
    }
}
