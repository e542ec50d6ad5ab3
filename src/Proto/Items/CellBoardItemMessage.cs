using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Crafting;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
    /// <summary>
    /// The data of an item that can be placed on the cell board. cost is in coins, favorCost in gems;
    /// buildMaturity is the building time in seconds; releaseEndTime and saleEndTime are times in
    /// seconds (as TimeUtils.Now), 0 for none; upgradeItemId is the item this one upgrades into, 0 for none.
    /// </summary>
    [ProtoContract]
    public class CellBoardItemMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int itemId;
        [ProtoMember(2)] public string thumbnail;
        [ProtoMember(3)] public int category;
        [ProtoMember(4)] public int subCategory;
        [ProtoMember(5)] public int minLevel;
        [ProtoMember(6)] public int maxAllowed;
        [ProtoMember(7)] public int cost;
        [ProtoMember(8)] public int favorCost;
        [ProtoMember(9)] public int sellingPrice;
        [ProtoMember(10)] public int buildFertilizeCost;
        [ProtoMember(11)] public long buildMaturity;
        [ProtoMember(12)] public long releaseEndTime;
        [ProtoMember(13)] public long saleEndTime;
        [ProtoMember(14)] public bool isLoot;
        [ProtoMember(15)] public List<CraftPartMessage> parts = new List<CraftPartMessage>();
        [ProtoMember(16)] public StorageItemMessage storage;
        [ProtoMember(17)] public int upgradeItemId;

        /// <summary>
        /// Loot items are won, not bought.
        /// </summary>
        public bool IsLoot()
        {
            return isLoot;
        }

        public bool IsOnSale()
        {
            return saleEndTime > TimeUtils.Now;
        }

        /// <summary>
        /// An item with a release end time that has passed can no longer be had.
        /// </summary>
        public bool IsExpired()
        {
            return releaseEndTime != 0 && releaseEndTime < TimeUtils.Now;
        }

        /// <summary>
        /// Bought with coins: the item has no gem price.
        /// </summary>
        public bool IsCashItem()
        {
            return favorCost <= 0;
        }
    }
}
