/*
 * Wraps one order requirement message for display. It resolves the required item's name and
 * thumbnail from CellBoardItemList. When crafting data lists appliances that produce the item, it
 * also resolves one of them as the source. The constructor finds the source once, each property
 * then looks items up on every read, and FulfilledCount writes back into the held message.
 */
using Belsavel.Core;
using Belsavel.Items;
using Belsavel.OrderBoard;

namespace Belsavel.Game
{
	public class AppOrderRequiredItem
	{
		private SingleOrderItemRequirementMessage _message;
		
		/// <summary>
		/// Stays 0 when no craft source list is found; the source properties below then return
		/// empty strings via their ContainsKey check.
		/// </summary>
		private int _sourceItemId;
		
		public AppOrderRequiredItem(SingleOrderItemRequirementMessage message)
		{
			this._message = message;
			AppItemMessage[] craftSourceApplianceItems = AppCraftMessageUtil.GetCraftSourceApplianceItems(this._message.itemId);
			if (craftSourceApplianceItems == null) {
				return;
			}
			// Takes the first entry that is not a favor item, and its id becomes the source shown
			// beside the requirement.
			AppItemMessage firstNonFavorItem = AppCraftMessageUtil.GetFirstNonFavorItem(craftSourceApplianceItems);
			this._sourceItemId = firstNonFavorItem.ItemId;
		}
		
		public string Thumbnail {
			get {
				return CellBoardItemList.Instance[this._message.itemId].CellBoardItem.thumbnail;
			}
		}
		
		public string Name {
			get {
				return ((IItemMessage)CellBoardItemList.Instance[this._message.itemId]).BaseItem.name;
			}
		}
		
		public int RequiredCount {
			get {
				return this._message.requiredCount;
			}
		}
		
		public int FulfilledCount {
			get {
				return this._message.fulfilledCount;
			}
			set {
				this._message.fulfilledCount = value;
			}
		}
		
		public int ItemId {
			get {
				return this._message.itemId;
			}
		}
		
		public string SourceItemName {
			get {
				if (!CellBoardItemList.Instance.ContainsKey(this._sourceItemId)) {
					return string.Empty;
				}
				return ((IItemMessage)CellBoardItemList.Instance.LoadById(this._sourceItemId)).BaseItem.name;
			}
		}
		
		public string SourceItemThumbnail {
			get {
				if (!CellBoardItemList.Instance.ContainsKey(this._sourceItemId)) {
					return string.Empty;
				}
				return CellBoardItemList.Instance.LoadById(this._sourceItemId).CellBoardItem.thumbnail;
			}
		}
	}
}
