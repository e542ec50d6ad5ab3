using Belsavel.OrderEntityComponentSystem;

namespace Belsavel.Game
{
    /// <summary>
    /// One item that an order asks for, over its message: how many are required and how many have
    /// been given so far.
    /// </summary>
    public class ItemRequirement
    {
        private readonly ItemRequirementMessage _message;

        public ItemRequirement(ItemRequirementMessage message)
        {
            _message = message;
        }

        public int ItemId
        {
            get { return _message.itemId; }
        }

        /// <summary>
        /// The item's image; empty for an item the game does not know.
        /// </summary>
        public string Thumbnail
        {
            get
            {
                AppItemMessage item = AppItemList.Instance.LoadById(ItemId);
                return item == null || item.CellBoardItem == null ? string.Empty : item.CellBoardItem.thumbnail;
            }
        }

        public int GetRequiredCount()
        {
            return _message.requiredCount;
        }

        public int GetFulfilledCount()
        {
            return _message.fulfilledCount;
        }

        public bool IsFulfilled()
        {
            return _message.fulfilledCount >= _message.requiredCount;
        }

        /// <summary>
        /// Gives up to the missing number of servings and returns those left over. With 5 required
        /// and 2 given, 4 servings give 3 and leave 1.
        /// </summary>
        public int Fulfill(int servings)
        {
            int given = System.Math.Max(0, System.Math.Min(servings, _message.requiredCount - _message.fulfilledCount));
            _message.fulfilledCount += given;
            return servings - given;
        }
    }
}
