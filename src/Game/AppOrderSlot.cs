/*
 * Presents one order board slot message both as a reward descriptor and as a view model. Fixed
 * values come straight from the message. Speed-up cost, completion checks, cooldown and loot are
 * asked of the IOrderSlotDataSource with the slot's Id each time they are read. Requirement
 * wrappers and the reward list are built once, in the constructor.
 */
using System.Collections.Generic;
using Belsavel.OrderBoard;
using Belsavel.Rewards;
using Belsavel.Core;
using Belsavel.Currency;

namespace Belsavel.Game
{
	public class AppOrderSlot : IRewardDescriptor
	{
		private SingleOrderSlotMessage _message;
		
		private List<IReward> _rewards;
		
		private List<AppOrderRequiredItem> _itemRequirements;
		
		private IOrderSlotDataSource _dataSource;
		
		public AppOrderSlot(SingleOrderSlotMessage message, IOrderSlotDataSource dataSource)
		{
			this._message = message;
			// The factory is handed this descriptor before _dataSource and _itemRequirements are
			// assigned, and the list it returns is kept and returned as is by Rewards.
			this._rewards = RewardFactoryManager.GetFactory().MakeRewardsWithDescriptor(this);
			this._dataSource = dataSource;
			this._itemRequirements = new List<AppOrderRequiredItem>();
			// A null ticketInfos array leaves an empty requirement list; otherwise there is one
			// wrapper per entry, in message order.
			if (this._message.ticketInfos != null) {
				for (int i = 0; i < this._message.ticketInfos.Length; i++) {
					AppOrderRequiredItem item = new AppOrderRequiredItem(this._message.ticketInfos[i]);
					this._itemRequirements.Add(item);
				}
			}
		}
		
		public int Cash {
			get {
				return this._message.rewards.coinCount;
			}
		}
		
		/// <summary>
		/// This and the other members below that return constants do not read the slot message;
		/// only coins, experience and favor come from its rewards.
		/// </summary>
		public int Cash2 {
			get {
				return 0;
			}
		}
		
		public int Experience {
			get {
				return this._message.rewards.expCount;
			}
		}
		
		public int FavorPoints {
			get {
				return this._message.rewards.favorCount;
			}
		}
		
		public int Food {
			get {
				return 0;
			}
		}
		
		public int Stars {
			get {
				return 0;
			}
		}
		
		public int Energy {
			get {
				return 0;
			}
		}
		
		public int ItemId {
			get {
				return 0;
			}
		}
		
		public int ItemQuantity {
			get {
				return 0;
			}
		}
		
		public ICurrencyReward CurrencyReward {
			get {
				return null;
			}
		}
		
		public bool CheckStorageCapacity {
			get {
				return true;
			}
		}
		
		public bool ApplyItemReward {
			get {
				return true;
			}
		}
		
		public int UnlockItemId {
			get {
				return 0;
			}
		}
		
		public int UnlockCraftId {
			get {
				return 0;
			}
		}
		
		public int UnlockExpansionId {
			get {
				return 0;
			}
		}
		
		public int Id {
			get {
				return this._message.id;
			}
		}
		
		public string Name {
			get {
				return this._message.name;
			}
		}
		
		public long StartTime {
			get {
				return this._message.startTime;
			}
		}
		
		public long ReadyTime {
			get {
				return this._message.readyTime;
			}
			// Setting ReadyTime changes the duration compared in BaseFavorSpeedupCost.
			set {
				this._message.readyTime = value;
			}
		}
		
		public int SpeedUpCost {
			get {
				return this._dataSource.GetFavorCostToSpeedUpSlot(this.Id);
			}
		}
		
		public int PartialCompleteFavorCost {
			get {
				return this._dataSource.GetPartialCompleteFavorCost(this.Id);
			}
		}
		
		public bool CanComplete()
		{
			return this._dataSource.CanCompleteSlot(this.Id);
		}
		
		public bool CanPartialComplete()
		{
			return this._dataSource.CanPartialCompleteSlot(this.Id);
		}
		
		public long Cooldown {
			get {
				return this._dataSource.GetCooldownForSlot(this.Id);
			}
		}
		
		public List<IReward> Rewards {
			get {
				return this._rewards;
			}
		}
		
		public List<IReward> LootRewards {
			get {
				return this._dataSource.GetLootRewards(this.Id);
			}
		}
		
		public List<AppOrderRequiredItem> ItemRequirements {
			get {
				return this._itemRequirements;
			}
		}
		
		public int BaseFavorSpeedupCost {
			get {
				// Picks the discard cost when the slot's wait equals the discard cooldown. With
				// startTime 1000, readyTime 1600 and a cooldown of 600 it returns
				// OrderBoardSpeedupDiscardFavorCost, and any other gap gives the submit cost.
				if (AppConstants.Instance.OrderBoardDiscardSlotCooldown == this._message.readyTime - this._message.startTime) {
					return AppConstants.Instance.OrderBoardSpeedupDiscardFavorCost;
				}
				return AppConstants.Instance.OrderBoardSpeedupSubmitFavorCost;
			}
		}
	}
}
