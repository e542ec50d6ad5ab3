using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Crafting;
using Belsavel.Core.Protobuf;
using Belsavel.CellBoard;
using Belsavel.Game.Mastery;
using Belsavel.Quests;

namespace Belsavel.Game
{
    /// <summary>
    /// A craft (recipe) of the game. IsSelectionEnabled is client state, not data: a copy made with
    /// Clone() can be shown disabled without touching the craft list.
    /// </summary>
    [ProtoContract]
    public class AppCraftMessage : CraftMessage
    {
        [ProtoMember(1)] public bool isHidden;
        /// <summary>The mastery levels, by rising threshold; none for a craft without mastery.</summary>
        [ProtoMember(2)] public List<ItemMasteryMessage> masteryLevels = new List<ItemMasteryMessage>();
        /// <summary>The quest whose completion unlocks the craft; 0 for none.</summary>
        [ProtoMember(3)] public int questId;
        private bool _isSelectionEnabled = true;

        public bool IsSelectionEnabled
        {
            get { return _isSelectionEnabled; }
            set { _isSelectionEnabled = value; }
        }

        /// <summary>
        /// A copy of the craft's data; IsSelectionEnabled starts enabled again.
        /// </summary>
        public AppCraftMessage Clone()
        {
            return Serializer.DeepClone(this);
        }

        /// <summary>
        /// Servings made by one craft.
        /// </summary>
        public int GetYield()
        {
            return BaseCraft.product.quantity;
        }

        /// <summary>
        /// Seconds the craft takes.
        /// </summary>
        public int GetMaturity()
        {
            return BaseCraft.maturity;
        }

        /// <summary>
        /// Coins the servings of one craft earn.
        /// </summary>
        public int GetIncome()
        {
            return BaseCraft.product.coins;
        }

        /// <summary>
        /// A limited time craft whose release end time has passed.
        /// </summary>
        public bool IsExpired()
        {
            return BaseCraft.releaseEndTime != 0 && BaseCraft.releaseEndTime < TimeUtils.Now;
        }

        /// <summary>
        /// The item the craft makes, from the item list.
        /// </summary>
        public AppItemMessage GetProductItemMessage()
        {
            return AppItemList.Instance.LoadById(BaseCraft.product.itemId);
        }

        /// <summary>
        /// The name of the item the craft makes.
        /// </summary>
        public string GetName()
        {
            var item = GetProductItemMessage();
            return item != null ? item.BaseItem.name : "";
        }

        /// <summary>
        /// The player's level has reached the craft's minimum level.
        /// </summary>
        public bool IsUnlocked()
        {
            return UserInfo.Instance.Level >= BaseCraft.minLevel;
        }

        /// <summary>
        /// The craft is held back until its quest is complete.
        /// </summary>
        public bool IsLockedByTask()
        {
            return questId != 0 && !QuestManager.Instance.IsQuestComplete(questId);
        }

        /// <summary>
        /// The mastery of the craft, as the cooking views show it.
        /// </summary>
        public ICraftMasteryViewData GetCraftMasteryDataSource()
        {
            return new CraftMastery(this, ItemMasteryManager.Instance.GetMasteryProgress(BaseCraft.product.itemId));
        }

        /// <summary>
        /// The parts the board's storage lacks for one cook: how many of each item.
        /// </summary>
        public Dictionary<int, int> MissingParts()
        {
            var missing = new Dictionary<int, int>();
            foreach (CraftPartMessage part in BaseCraft.parts)
            {
                int lacking = part.quantity - BoardStorageManager.Instance.GetNumberInStorage(part.itemId);
                if (lacking > 0)
                {
                    missing[part.itemId] = lacking;
                }
            }
            return missing;
        }

        public bool HasPartsInStorage()
        {
            return MissingParts().Count == 0;
        }
    }
}
