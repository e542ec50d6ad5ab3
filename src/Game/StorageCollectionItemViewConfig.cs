/*
 * Data StorageCollectionItemView.Configure shows for one stored item, plus the controller that
 * receives its taps and discard requests.
 */
namespace Belsavel.Game
{
    public class StorageCollectionItemViewConfig
    {
        public bool showDeleteButton;
        public int itemId;
        public string thumbnail;
        public int amount;
        public bool isLimitedTimeItem;
        public bool isSeasonalItem;
        public StorageCollectionViewController controller;
    }
}
