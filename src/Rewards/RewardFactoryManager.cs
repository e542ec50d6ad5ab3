/*
 * Turns a descriptor's amounts into AmountReward objects. Each one holds a sprite name, a label,
 * an amount and a callback that Apply runs. Coins and gems go through CurrencyManager, experience
 * is added to AppUserInfo's data, and an item is stored on the board once per unit. Callers reach
 * it through the one static instance that GetFactory returns.
 */
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Currency;
using Belsavel.Game;

namespace Belsavel.Rewards
{
    /// <summary>
    /// Makes the rewards that a descriptor describes.
    /// </summary>
    public class RewardFactoryManager
    {
        private const string kCoinIcon = "icon_coin_small.png";
        private const string kExperienceIcon = "icon_xp_small.png";
        private const string kGemIcon = "icon_gem_small.png";

        /// <summary>
        /// Created once, when the class is first used, and shared by every caller of GetFactory.
        /// </summary>
        private static readonly RewardFactoryManager _factory = new RewardFactoryManager();

        public static RewardFactoryManager GetFactory()
        {
            return _factory;
        }

        /// <summary>
        /// One reward for each of the coins, experience, gems and item quantity that the descriptor
        /// gives more than none of, in that order. An unknown item gives no reward.
        /// </summary>
        public List<IReward> MakeRewardsWithDescriptor(IRewardDescriptor descriptor)
        {
            var rewards = new List<IReward>();
            if (descriptor.Cash > 0)
            {
                rewards.Add(new AmountReward(kCoinIcon, "Coins", descriptor.Cash, amount => CurrencyManager.Instance.AddCurrency(amount, CurrencyType.Coins)));
            }
            if (descriptor.Experience > 0)
            {
                rewards.Add(new AmountReward(kExperienceIcon, "XP", descriptor.Experience, amount => AppUserInfo.Instance.Data.Experience += amount));
            }
            if (descriptor.FavorPoints > 0)
            {
                rewards.Add(new AmountReward(kGemIcon, "Gems", descriptor.FavorPoints, amount => CurrencyManager.Instance.AddCurrency(amount, CurrencyType.Gems)));
            }
            // The lookup runs even when ItemQuantity is 0. A null result skips the item reward.
            AppItemMessage item = AppItemList.Instance.LoadById(descriptor.ItemId);
            if (item != null && descriptor.ItemQuantity > 0)
            {
                // An item with no CellBoardItem gets a null sprite name.
                string thumbnail = item.CellBoardItem == null ? null : item.CellBoardItem.thumbnail;
                rewards.Add(new AmountReward(thumbnail, item.BaseItem.name, descriptor.ItemQuantity, amount =>
                {
                    // A quantity of 3 stores the item three times, one StoreBoardItem call each.
                    for (int i = 0; i < amount; i++)
                    {
                        BoardStorageManager.Instance.StoreBoardItem(item.ItemId);
                    }
                }));
            }
            return rewards;
        }
    }
}
