using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's visits of the loot customers, from the "UserLootCustomers" key.
    /// </summary>
    public class UserLootCustomerList : GameContextModel<UserLootCustomerDictionaryMessage, UserLootCustomerList>
    {
        /// <summary>
        /// The player's record of the customer; null when it has none (or the data has not arrived).
        /// </summary>
        public UserLootCustomerMessage LoadById(int itemId)
        {
            UserLootCustomerMessage record;
            return Data != null && Data.data.TryGetValue(itemId, out record) ? record : null;
        }

        /// <summary>
        /// Records that the customer left at time (seconds as TimeUtils.Now), making its record if needed.
        /// </summary>
        public void UpdateLastLeaveTime(int itemId, long time)
        {
            if (Data == null)
            {
                return;
            }
            UserLootCustomerMessage record = LoadById(itemId);
            if (record == null)
            {
                record = Data.data[itemId] = new UserLootCustomerMessage();
            }
            record.LastLeaveTime = time;
        }
    }
}
