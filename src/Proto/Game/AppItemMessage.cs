using System;
using Belsavel.Currency;
using Belsavel.Items;
using Belsavel.UI;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// An item of the game. The parts of the item kinds it belongs to are set (an appliance has
    /// ApplianceItem, a grocer GrocerItem...); the Is properties without a part are flags of the data.
    /// </summary>
    [ProtoContract]
    public class AppItemMessage : ItemMessage, ICellBoardItemMessage
    {
        [ProtoMember(1)] public OrderBoardItemMessage OrderBoardItem;
        [ProtoMember(2)] public ApplianceItemMessage ApplianceItem;
        [ProtoMember(3)] public GrocerItemMessage GrocerItem;
        [ProtoMember(4)] public IngredientItemMessage IngredientItem;
        [ProtoMember(5)] public PartItemMessage PartItem;
        [ProtoMember(6)] public IntToIntDictionaryMessage itemLimits;
        [ProtoMember(7)] public int DisplayOrder { get; set; }
        [ProtoMember(8)] public bool IsDefault { get; set; }
        [ProtoMember(9)] public bool IsRecipe { get; set; }
        [ProtoMember(10)] public bool IsCustomer { get; set; }
        [ProtoMember(11)] public bool IsDoor { get; set; }
        [ProtoMember(12)] public bool IsWall { get; set; }
        [ProtoMember(13)] public bool IsWallDeco { get; set; }
        [ProtoMember(14)] public bool IsGround { get; set; }
        [ProtoMember(15)] public bool IsLimitedTimeItem { get; set; }
        [ProtoMember(16)] public int UnlockCost { get; set; }
        [ProtoMember(17)] public int UnlockFavorCost { get; set; }
        [ProtoMember(18)] public int UnlockFoodCost { get; set; }

        private const string kCoinIcon = "icon_coin_small.png";
        private const string kGemIcon = "icon_gem_small.png";

        public int ItemId
        {
            get { return BaseItem.itemId; }
        }

        /// <summary>
        /// The level that unlocks the item; 0 for an item that is not placed on the board.
        /// </summary>
        public int MinLevel
        {
            get { return CellBoardItem == null ? 0 : CellBoardItem.minLevel; }
        }

        public bool IsAppliance
        {
            get { return ApplianceItem != null; }
        }

        public bool IsGrocerItem
        {
            get { return GrocerItem != null; }
        }

        public bool IsIngredient
        {
            get { return IngredientItem != null; }
        }

        public bool IsConstructablePart
        {
            get { return PartItem != null; }
        }

        /// <summary>
        /// When a limited time item stops being offered, 0 when it has no end.
        /// </summary>
        public long LimitedTimeEndTime
        {
            get { return CellBoardItem == null ? 0 : CellBoardItem.releaseEndTime; }
        }

        /// <summary>
        /// An ingredient that the grocer of this type sells: its type mask holds the grocer type.
        /// </summary>
        public bool IsIngredientForGrocer(int grocerType)
        {
            return IsIngredient && (IngredientItem.IngredientTypeMask & grocerType) != 0;
        }

        /// <summary>
        /// The item's price: its gem price (favorCost) if it has one, otherwise its coin price (cost).
        /// </summary>
        public int CurrencyCost
        {
            get { return CellBoardItem.IsCashItem() ? CellBoardItem.cost : CellBoardItem.favorCost; }
        }

        /// <summary>
        /// The currency of CurrencyCost.
        /// </summary>
        public CurrencyType CostCurrency
        {
            get { return CellBoardItem.IsCashItem() ? CurrencyType.Coins : CurrencyType.Gems; }
        }

        /// <summary>
        /// The price shown for the item: CurrencyCost.
        /// </summary>
        public string GetCurrencyCostValueLabel()
        {
            return CurrencyCost.ToString();
        }

        /// <summary>
        /// The sprite of the currency of GetCurrencyCostValueLabel().
        /// </summary>
        public string GetCurrencyCostIcon()
        {
            return CellBoardItem.IsCashItem() ? kCoinIcon : kGemIcon;
        }

        /// <summary>
        /// Offers what the player lacks of the price: coin packages, then onComplete; or gem packages.
        /// </summary>
        public void OutOfCurrency(Action onComplete)
        {
            int missing = CurrencyManager.Instance.CurrencyMissing(CurrencyCost, CostCurrency);
            if (CellBoardItem.IsCashItem())
            {
                NotEnoughCoinsViewController.Present(new NotEnoughCoinsViewController(missing, onComplete), ViewPresentation.Immediate);
                return;
            }
            NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(missing), ViewPresentation.Immediate);
        }
    }
}
