using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's visits of the loot customers, from the "UserLootCustomers" key.
    /// </summary>
    public class UserLootCustomerList : GameContextModel<UserLootCustomerDictionaryMessage, UserLootCustomerList>
    {
    }
}
