/*
 * Grocer version of the repair model: it reads guide and locked-message text from the item's
 * grocer data and adds an expansion-count requirement to the unlock rule.
 */
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Items;

namespace Belsavel.Game
{
    public class GrocerRepairModel : AppRepairModel
    {
        public GrocerRepairModel(ulong cellId, int itemId)
            : base(cellId, itemId)
        {
        }

        public string GuideThumbnail
        {
            get { return string.Format("{0}", _appItem.GrocerItem.GetNpcFullFileName()); }
        }

        public string GuideName
        {
            get { return _appItem.GrocerItem.GuideName; }
        }

        public string GuideJobName
        {
            get { return _appItem.GrocerItem.GuideJob; }
        }

        public string LockedMessageHeader
        {
            get { return _appItem.GrocerItem.LockedMessageHeader; }
        }

        public string LockedMessage
        {
            get { return _appItem.GrocerItem.LockedMessageDescription; }
        }

        public int MinExpansion
        {
            get { return _appItem.GrocerItem.MinExpansionCount; }
        }

        public bool IsExpansionRequirementMet
        {
            // Met once the user's expansion count reaches the minimum. With a minimum of 3, a
            // count of 3 passes and a count of 2 fails.
            get { return UserExpansionCount >= MinExpansion; }
        }

        public override bool IsUnlocked
        {
            // Both the base unlock rule and the expansion requirement must hold.
            get { return base.IsUnlocked && IsExpansionRequirementMet; }
        }

        public override BuyAllItemsChangeEventMessage CreateBuyAllItemsChangeEventMessage()
        {
            return PartsForRepair.CreateBuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.GROCER_REPAIR, 0);
        }
    }
}
