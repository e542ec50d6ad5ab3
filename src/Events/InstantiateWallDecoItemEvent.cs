using System;
using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.Events
{
    /// <summary>
    /// Asks the board to create a wall decoration of the item ItemId; Callback receives the new
    /// block.
    /// </summary>
    internal class InstantiateWallDecoItemEvent : IItemMatchable, IEvent
    {
        public InstantiateWallDecoItemEvent(int itemId, Action<WallDecoBlock> callback)
        {
            ItemId = itemId;
            Callback = callback;
        }

        public int ItemId { get; set; }

        public Action<WallDecoBlock> Callback { get; private set; }

        public string GetEventIdentifier()
        {
            return "InstantiateWallDecoItem";
        }
    }
}
