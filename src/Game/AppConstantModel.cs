/*
 * Holds game-side helpers around item, category-slot, appliance and grocer messages, two
 * fixed-display reward types, a repair model for a board cell under construction, and the helpers
 * that build shop listings. Shop listings start at GetShopItemsForCategorySlot, which gathers a
 * slot's items either from its explicit id list or from its category ids. The result passes
 * through FilterOutNonMarketItems, and the featured slot also gets items unlocked at exactly the
 * current level. Purchase limits come from LimitForLevel, which NextLevelForLimitChange and
 * PlacedMaxNumberForLevel both build on. Most lookups go through shared singletons for the user
 * level, the board, currency and seen flags, so results change as that shared state changes.
 */
using System;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.CellBoard;
using Belsavel.Currency;
using Belsavel.Market;
using Belsavel.Items;
using Belsavel.Rewards;
using Belsavel.JalneLio;
using Belsavel.Core.ChangeEvents;
using Belsavel.Game.ChangeEvents;

namespace Belsavel.Game
{
    /// <summary>
    /// Reward entry shown with a servings icon and the mastery serving text; the number it reports
    /// is the stored percent's RoundedValue.
    /// </summary>
    public class RecurringIncomeReward : IReward
    {
        /// <summary>
        /// Set once in the constructor and read only by Count.
        /// </summary>
        private IntPercent _rewardPercent;

        public RecurringIncomeReward(IntPercent rewardPercent)
        {
            _rewardPercent = rewardPercent;
        }

        // IReward interface implementation

        public void Apply()
        {
        }

        public String DisplaySpriteName()
        {
            return "icon_servings.png";
        }

        public String DisplayInteractiveSpriteName()
        {
            // The interactive sprite is the same file as the normal sprite.
            return DisplaySpriteName();
        }

        public String DisplayText()
        {
            return AppSharedStrings.MasteryRewardServingDisplayText;
        }
    
        public String DisplayPrefabName()
        {
            return String.Empty;
        }
    
        /// <summary>
        /// No prefab is offered: this returns false and DisplayPrefabName returns an empty string.
        /// </summary>
        public Boolean ShouldShowPrefab()
        {
            return false;
        }

        public int Count()
        {
            return _rewardPercent.RoundedValue;
        }

        public String InteractiveSoundName
        {
            get { return "TODO"; }
            // Assignments are discarded, so the getter returns the same constant whatever was set.
            set { }
        }

        public String DisplaySpriteNameLarge
        {
            get { return "TODO"; }
            set { }
        }

        /// <summary>
        /// Always reports position category 0.
        /// </summary>
        public int RewardPositionCategory()
        {
            return 0;
        }
    }

    /// <summary>
    /// Same shape as RecurringIncomeReward, but with a timer icon and the mastery cook-time text;
    /// Count again reports the percent's RoundedValue.
    /// </summary>
    public class RecurringMaturityReward : IReward
    {
        private IntPercent _rewardPercent;

        public RecurringMaturityReward(IntPercent rewardPercent)
        {
            _rewardPercent = rewardPercent;
        }

        // IReward interface implementation

        public void Apply()
        {
        }

        public String DisplaySpriteName()
        {
            return "icon_timer_small.png";
        }

        public String DisplayInteractiveSpriteName()
        {
            return DisplaySpriteName();
        }

        public String DisplayText()
        {
            return AppSharedStrings.MasteryRewardCookTimeDisplayText;
        }
    
        public String DisplayPrefabName()
        {
            return String.Empty;
        }
    
        public Boolean ShouldShowPrefab()
        {
            return false;
        }

        public int Count()
        {
            return _rewardPercent.RoundedValue;
        }

        public String InteractiveSoundName
        {
            get { return "TODO"; }
            set { }
        }

        public String DisplaySpriteNameLarge
        {
            get { return "TODO"; }
            set { }
        }

        public int RewardPositionCategory()
        {
            return 0;
        }
    }

    /// <summary>
    /// Distinct consecutive codes from 1000 to 1005 that tell buy-all change events apart by the
    /// feature they came from.
    /// </summary>
    public static class AppBuyAllItemsChangeEventSource
    {
        public static int EXPANSION = 1000;
        public static int COOKING = 1001;
        public static int MIXING = 1002;
        public static int GROCER_REPAIR = 1003;
        public static int GROCER_UPGRADE = 1004;
        public static int COIN_UPSELL = 1005;
    }

    /// <summary>
    /// Item list with lookups by unlock level, category, grocer and appliance type; between Awake
    /// and OnDestroy it also clears item seen flags when the signed-in user is about to switch.
    /// </summary>
    public class AppItemList : BaseItemList<AppItemMessage, AppItemList>
    {
        /// <summary>
        /// Matches MinLevel exactly, not at or below. For example, at level 5 an item with MinLevel
        /// 5 is returned and one with MinLevel 3 is not. Returns an empty set when nothing matches.
        /// </summary>
        public System.Collections.Generic.HashSet<AppItemMessage> GetItemsUnlockedForLevel(int level)
        {
            System.Collections.Generic.HashSet<AppItemMessage> result = new System.Collections.Generic.HashSet<AppItemMessage>();
            foreach (AppItemMessage item in Items)
            {
                if (item.MinLevel == level)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Linear scan that returns the category of the first item with this id, or -1 when none
        /// matches. GetCategorySlotIndexFromItemList relies on that -1.
        /// </summary>
        public int GetCategoryIdForItemId(int itemId)
        {
            foreach (AppItemMessage item in Items)
            {
                if (item.BaseItem.itemId == itemId)
                {
                    return item.CellBoardItem.category;
                }
            }
            return -1;
        }

        /// <summary>
        /// Casts each raw data value to AppItemMessage and keeps those for which
        /// IsIngredientForGrocer is true. The order follows the enumeration of Data.data's values.
        /// </summary>
        public AppItemMessage[] GetIngredientsForGrocer(int grocerType)
        {
            var items = from item in Data.data.Values
                        select new {
                            protobuf = item,
                            itemMessage = (AppItemMessage)item
                        } into a
                        where a.itemMessage.IsIngredientForGrocer(grocerType)
                        select a.itemMessage;

            return items.ToArray();
        }

        /// <summary>
        /// Same projection as GetIngredientsForGrocer, but it filters with IsApplianceItemOfType,
        /// so recipe entries are left out even when they are appliances.
        /// </summary>
        public AppItemMessage[] GetApplianceItemsOfType(int applianceType)
        {
            var items = from item in Data.data.Values
                        select new {
                            protobuf = item,
                            itemMessage = (AppItemMessage)item
                        } into a
                        where a.itemMessage.IsApplianceItemOfType(applianceType)
                        select a.itemMessage;

            return items.ToArray();
        }

        /// <summary>
        /// Subscribes to a static event; OnDestroy must remove the handler, or the static event
        /// keeps this list reachable and the handler keeps running on later user switches.
        /// </summary>
        public void Awake()
        {
            Belsavel.Core.SocialSignOn.SocialSignOnManager.OnWillSwitchUser += MarkAllItemsNotSeen;
        }

        public void OnDestroy()
        {
            Belsavel.Core.SocialSignOn.SocialSignOnManager.OnWillSwitchUser -= MarkAllItemsNotSeen;
        }

        /// <summary>
        /// Calls MarkSeen with false for every item id, under the same string key and flag type
        /// that HasSeen reads. As a result IsNewInStore can again report unlocked, non-default
        /// items for the next user.
        /// </summary>
        private void MarkAllItemsNotSeen()
        {
            foreach (AppItemMessage item in Items)
            {
                SeenFlagManager.MarkSeen(item.BaseItem.itemId.ToString(), SeenFlagType.Item, false);
            }
        }
    }

    public static class AppItemMessageExtensions
    {
        /// <summary>
        /// Uses the item id as a string, with SeenFlagType.Item, as the key into the seen-flag
        /// store.
        /// </summary>
        public static bool HasSeen(this AppItemMessage message)
        {
            return SeenFlagManager.HasSeen(message.BaseItem.itemId.ToString(), SeenFlagType.Item);
        }
        
        public static bool IsNewInStore(this AppItemMessage message)
        {
            // Not default, unlocked, and not seen.
            return !message.IsDefault && message.IsUnlocked() && !message.HasSeen();
        }
        
        /// <summary>
        /// Rebuilds the featured slot listing through GetFeaturedItems on every call, so each check
        /// costs a full listing build.
        /// </summary>
        public static bool IsFeatured(this AppItemMessage message)
        {
            return AppCategorySlotList.Instance.IsFeaturedItem(message);
        }
        
        /// <summary>
        /// Reads the cell board minLevel, not MinLevel. An item with minLevel 8 seen at level 5
        /// counts as unlocked only if the user unlocked its id explicitly.
        /// </summary>
        public static bool IsUnlocked(this AppItemMessage message)
        {
            return message.CellBoardItem.minLevel <= GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level ||
                (GameContextModel<IUserInfoMessage, UserInfo>.Instance.HasUnlockedItem(message.BaseItem.itemId.ToString()));
        }

        /// <summary>
        /// Items the player already holds in board storage stay visible even when the level
        /// requirement is not met.
        /// </summary>
        public static bool IsVisibleInStore(this AppItemMessage item)
        {
            return item.IsUnlocked() ||
                BoardStorageManager.Instance.HasItem(item.ItemId);
        }
        
        public static bool IsLoot(this AppItemMessage message)
        {
            return message.CellBoardItem.IsLoot();
        }

        /// <summary>
        /// The null check on CellBoardItem comes before IsLoot, which dereferences it, so the
        /// short-circuit order of these conditions matters.
        /// </summary>
        public static bool IsStoreItem(this AppItemMessage message)
        {
            return !message.IsRecipe &&
                !message.IsIngredient &&
                !message.IsGrocerItem &&
                !message.IsCustomer &&
                !message.IsConstructablePart &&
                message.CellBoardItem != null &&
                !message.IsLoot();
        }

        public static bool IsOnSale(this AppItemMessage message)
        {
            return message.CellBoardItem.IsOnSale();
        }

        /// <summary>
        /// A drink is any appliance whose appliance type is Expresso.
        /// </summary>
        public static bool IsDrink(this AppItemMessage message)
        {
            return message.IsAppliance && message.ApplianceItem.GetApplianceType() == ApplianceType.Expresso;
        }

        /// <summary>
        /// Non-appliances and recipes are rejected before the type is read; the enum is compared as
        /// an int so callers can pass a plain int.
        /// </summary>
        public static bool IsApplianceItemOfType(this AppItemMessage message, int applianceType)
        {
            if (!message.IsAppliance)
            {
                return false;
            }
            if (message.IsRecipe)
            {
                return false;
            }

            return (int)message.ApplianceItem.GetApplianceType() == applianceType;
        }
        
        /// <summary>
        /// Limits are read from the base item given by ItemUpgradeManager, so upgraded variants
        /// share one limit table. Example: maxAllowed 40 with limits {1:50, 5:60} gives 50 at level
        /// 3 and 60 at level 7. With no limit table and maxAllowed 0 the result is int.MaxValue.
        /// With a table but no key at or below the level, the result stays maxAllowed.
        /// </summary>
        public static int LimitForLevel(this AppItemMessage message, int userLevel)
        {
            AppItemMessage baseItem = (AppItemMessage)ItemUpgradeManager.Instance.BaseItem(message.BaseItem.itemId);

            // use the base item cell board data as the default max 
            int maximum = baseItem.CellBoardItem.maxAllowed;

            // item limit data is defined as such: 
            // 1 -> 50            means at level 1 you can purchase 50
            // 5 -> 60            means at level 5 you can now purchase 60

            if (baseItem.itemLimits != null)
            {
                // only consider item limit data
                foreach (var item in baseItem.itemLimits.data)
                {
                    // Only entries whose level key is at or below userLevel count, and Math.Max
                    // keeps the largest, so the table entries need not be in any order.
                    if (userLevel >= item.Key)
                    {
                        maximum = Math.Max(maximum, item.Value);
                    }
                }
            }
            else if (maximum == 0)
            {
                // if there is no article limit data and max allowed is zero,
                // that means the user can buy unlimited
                maximum = int.MaxValue;
            }

            return maximum;
        }

        /// <summary>
        /// Below the item's own MinLevel it returns that level. Otherwise it returns the lowest
        /// later level whose limit rises above the current one, or int.MaxValue when there is none
        /// or no limit table. Example: limits {1:50, 5:60, 10:60, 12:80} at level 6 give a current
        /// limit of 60; level 10 is skipped because 60 is not above 60, so the result is 12.
        /// </summary>
        public static int NextLevelForLimitChange(this AppItemMessage message)
        {
            int currentLevel = GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level;

            if (currentLevel < message.MinLevel)
            {
                return message.MinLevel;
            }

            int next = int.MaxValue;

            AppItemMessage baseItem = (AppItemMessage)ItemUpgradeManager.Instance.BaseItem(message.BaseItem.itemId);

            if (baseItem.itemLimits != null)
            {
                // only consider item limit data
                int maximum = message.LimitForLevel(currentLevel);

                foreach (var item in baseItem.itemLimits.data)
                {
                    // Levels already reached cannot be the next change.
                    if (item.Key <= currentLevel)
                    {
                        continue;
                    }

                    if (item.Value > maximum &&
                        item.Key < next)
                    {
                        next = item.Key;
                    }
                }
            }

            return next;
        }

        /// <summary>
        /// Counts board cells that have this base item id, so all upgrade variants count against
        /// one limit; when the limit is int.MaxValue this cannot realistically be true.
        /// </summary>
        public static bool PlacedMaxNumberForLevel(this AppItemMessage message)
        {
            int currentLevel = GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level;
            int maximum = message.LimitForLevel(currentLevel);

            int numOfCellsBuilt = GameContextModel<BoardMessage, SharedBoard>.Instance.GetCellsWithBaseItemId(message.BaseItem.itemId).Length;
            return (numOfCellsBuilt >= maximum);
        }
    }

    public static class ApplianceItemMessageExtensions
    {
        /// <summary>
        /// Casts the stored int straight to the enum without a range check, so unknown numbers come
        /// through as undefined enum values.
        /// </summary>
        public static ApplianceType GetApplianceType(this ApplianceItemMessage message)
        {
            return (ApplianceType)message._applianceType;
        }
    }

    public static class GrocerItemMessageExtensions
    {
        //
        // returns a file name of say "par_thumb.png", including its extension,
        // sans any path.
        //
        public static string GetNpcThumbFileName(this GrocerItemMessage message)
        {
            // Returns null instead of formatting, because string.Format would turn a null argument
            // into an empty prefix.
            if (message.NpcThumbnail == null)
                return null;
                    
            return string.Format("{0}_thumb.png", message.NpcThumbnail);
        }

        //
        // returns a file name of say "par_full.png", including its extension,
        // sans any path.
        //
        public static string GetNpcFullFileName(this GrocerItemMessage message)
        {
            // Built from the same NpcThumbnail base name as the thumbnail file.
            if (message.NpcThumbnail == null)
                return null;
                    
            return string.Format("{0}_full.png", message.NpcThumbnail);
        }
    }

    /// <summary>
    /// Repair state for one board cell, identified by cell id, and the item it holds. Buying parts,
    /// repairing and fertilizing each check a precondition first, then queue a change event, then
    /// spend currency and update the cell.
    /// </summary>
    public class AppRepairModel
    {
        /// <summary>
        /// Starts as an empty lambda, so RepairItem can invoke it without a null check when nobody
        /// has subscribed.
        /// </summary>
        public event Action OnRepairDelegate = () => { };

        protected ulong _cellId;
        /// <summary>
        /// Looked up on the board on every access, so each use sees the current cell data rather
        /// than a cached copy.
        /// </summary>
        protected AppCellMessage _cell { get { return GameContextModel<BoardMessage, AppBoard>.Instance.GetCellById(_cellId); } }
        protected AppItemMessage _appItem;
        /// <summary>
        /// Filled in the constructor with the item's constructable parts plus one coin part for the
        /// item's cost; it stays empty when the item or its cell board data is missing.
        /// </summary>
        private ConstructablePartList _partsForRepair = null;

        public AppRepairModel(ulong cellId, int itemId)
        {
            _cellId = cellId;

            _appItem = AppItemList.Instance.LoadById(itemId);

            _partsForRepair = new ConstructablePartList();
            if (_appItem != null && _appItem.CellBoardItem != null)
            {
                _partsForRepair.AppendParts(_appItem.CellBoardItem.parts);
                _partsForRepair.AppendCurrencyPart(CurrencyType.Coins, _appItem.CellBoardItem.cost);
            }
        }

        public int StoreId
        {
            get{ return _appItem.ItemId; }
        }

        public int BuildFertilizeCost
        {
            get{ return _appItem.CellBoardItem.buildFertilizeCost; }
        }

        public int ProratedFertilizeCost
        {
            // Asks the currency converter for a gem cost prorated from the full build time, the
            // base fertilize cost and the time still left.
            get { return CurrencyConverterFactory.GetFactory().ProratedFertilizeCost((int)BuildMaturity, BuildFertilizeCost, (int)TimeLeft, 1); }
        }

        public long BuildMaturity
        {
            get { return _appItem.CellBoardItem.buildMaturity; }
        }

        public float TimeProgress
        {
            // Fraction of the build already elapsed; for example, BuildMaturity 100 with TimeLeft
            // 25 gives 0.75. With BuildMaturity 0 the float division gives infinity or NaN rather
            // than throwing.
            get { return (float)(BuildMaturity - TimeLeft) / (float)BuildMaturity; }
        }

        public long TimeLeft
        {
            // startTime is treated as the completion moment, so this goes negative after it
            // passes; FertilizeRepair sets it to now, which makes this zero.
            get { return _cell.BaseCell.startTime - TimeUtils.Now; }
        }

        public bool IsLevelRequirementMet
        {
            get{ return _appItem.IsUnlocked(); }
        }
        
        public String ItemName
        {
            get { return _appItem.BaseItem.name; }
        }

        public int MinLevel { get { return _appItem.MinLevel; } }

        public int UserExpansionCount
        {
            get { return GameContextModel<BoardMessage, SharedBoard>.Instance.UserExpansions.data.Count; }
        }

        public int BuyAllCost
        {
            get { return PartsForRepair.BuyAllCost; }
        }

        public bool NeedsParts
        {
            get{ return PartsForRepair.NeedsParts; }
        }

        public ConstructablePartList PartsForRepair
        {
            get { return _partsForRepair; }
        }
        
        /// <summary>
        /// Virtual; the base rule is only the level check.
        /// </summary>
        public virtual bool IsUnlocked
        {
            get { return IsLevelRequirementMet; }
        }
        
        /// <summary>
        /// Virtual; the base version passes 0 and 0 to the parts list.
        /// </summary>
        public virtual BuyAllItemsChangeEventMessage CreateBuyAllItemsChangeEventMessage()
        {
            return PartsForRepair.CreateBuyAllItemsChangeEventMessage(0, 0);
        }

        private const string kTrackingViewDetail = "GemItems";

        /// <summary>
        /// Fertilizing needs the cell to be under build and either a positive gem cost or a zero
        /// build time.
        /// </summary>
        private bool CanFertilizeBuilding()
        {
            return _cell.BaseCell.IsBeingBuilt() && (BuildFertilizeCost > 0 || BuildMaturity == 0);
        }

        /// <summary>
        /// When the player cannot afford the gems, this computes the shortfall, tags the purchase
        /// tracking data if any, presents the not-enough-gems view at once and returns false, so a
        /// failed FertilizeRepair can show UI.
        /// </summary>
        private bool CanFertilizeRepair()
        {
            if (!CanFertilizeBuilding()) return false;

            if (!CurrencyManager.Instance.CheckIfUserCanAfford(ProratedFertilizeCost, CurrencyType.Gems))
            {
                int currencyMissing = CurrencyManager.Instance.CurrencyMissing(ProratedFertilizeCost, CurrencyType.Gems);

                S8LogIAPTrackData iapTrackData = S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
                if (iapTrackData != null)
                {
                    iapTrackData.ViewDetail = kTrackingViewDetail;
                    iapTrackData.TargetItemId = StoreId;
                }

                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(currencyMissing, iapTrackData),
                                                    Belsavel.UI.ViewPresentation.Immediate);
                return false;
            }
            return true;
        }

        public bool FertilizeRepair()
        {
            if (!CanFertilizeRepair()) return false;
            // The prorated cost depends on the current time, so it is read once and the same
            // amount goes into both the event and the spend.
            int gemsToSpend = ProratedFertilizeCost;
            FertilizeBuildingChangeEventMessage fertilizeChange = new FertilizeBuildingChangeEventMessage(_cellId, gemsToSpend);
            ChangeEventController.Instance.AddChangeEvent(fertilizeChange);
            
            CurrencyManager.Instance.SpendCurrency(gemsToSpend, CurrencyType.Gems);
            
            // Setting the completion time to now makes TimeLeft zero and TimeProgress one.
            _cell.BaseCell.startTime = TimeUtils.Now;
            return true;
        }

        /// <summary>
        /// Unlike fertilizing, a failure here shows no UI; it only returns false.
        /// </summary>
        private bool CanBuyAllParts()
        {
            if (!PartsForRepair.AllPartsUnlocked) return false;
            int cost = BuyAllCost;
            if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyType.Gems)){ return false; }
            return true;
        }

        /// <summary>
        /// The order is: queue the buy-all event, spend BuyAllCost in gems, then grant every part,
        /// which clears NeedsParts for a later RepairItem.
        /// </summary>
        public bool BuyAllParts()
        {
            if (!CanBuyAllParts())
                return false;

            BuyAllItemsChangeEventMessage change = CreateBuyAllItemsChangeEventMessage();
            ChangeEventController.Instance.AddChangeEvent(change);
            CurrencyManager.Instance.SpendCurrency(BuyAllCost, CurrencyType.Gems);
            PartsForRepair.GrantAll();
            return true;
        }
        
        /// <summary>
        /// Gem shortfall for the current buy-all cost, read fresh on each access.
        /// </summary>
        public int BuyAllPartsCurrencyMissing
        {
            get
            {
                return CurrencyManager.Instance.CurrencyMissing(BuyAllCost, CurrencyType.Gems);
            }
        }

        
        /// <summary>
        /// Repair needs every part in hand and the cell still under construction.
        /// </summary>
        private bool CanRepairItem()
        {
            if (NeedsParts){ return false; }
            if (!_cell.BaseCell.IsUnderConstruction()){ return false; }
            return true;
        }
        
        /// <summary>
        /// Queues the build event, consumes the parts, clears the constructable flag in the board
        /// data, then resets the start time on the runtime Cell from CellRegistry. It then notifies
        /// subscribers and broadcasts a gain of one of the cell's item. The board data and the
        /// runtime cell are two separate lookups by the same id.
        /// </summary>
        public bool RepairItem()
        {
            if (!CanRepairItem())
                return false;

            BuildConstructableChangeEventMessage buildCompleteChange = new BuildConstructableChangeEventMessage(_cellId);
            ChangeEventController.Instance.AddChangeEvent(buildCompleteChange);
            PartsForRepair.SpendAll();
            
            _cell.BaseCell.SetIsConstructable(false);
            Cell cell = CellRegistry.Instance.GetCellById(_cellId);
            cell.SetupStartTime();
            
            OnRepairDelegate();
            Belsavel.Events.EventManager.BroadcastEvent(new Belsavel.Events.GainItemEvent(_cell.BaseCell.itemId, 1));
            return true;
        }
    }

    /// <summary>
    /// Category slots keyed by slot index, with a lookup from an item id to the slot that shows it.
    /// </summary>
    public class AppCategorySlotList : BaseCategorySlotList<AppCategorySlotMessage, AppCategorySlotList>
    {
        /// <summary>
        /// Returns the key of the first slot whose explicit itemIds contains the item, in
        /// dictionary enumeration order, or -1.
        /// </summary>
        private int GetCategorySlotIndexFromSlotList(int itemId) {
            foreach( var categorySlotEntry in Data.data ) {
                AppCategorySlotMessage categorySlot = (AppCategorySlotMessage)categorySlotEntry.Value;
                if( categorySlot.itemIds != null && categorySlot.itemIds.Contains(itemId) ) {
                    return categorySlotEntry.Key;
                }
            }
            
            return -1;
        }
        
        /// <summary>
        /// Fallback path: finds the item's category through AppItemList, then the first slot whose
        /// category array includes it; returns -1 if the item is unknown or no slot matches.
        /// </summary>
        private int GetCategorySlotIndexFromItemList(int itemId) {
            int itemCategory = AppItemList.Instance.GetCategoryIdForItemId(itemId);
            if( itemCategory != -1 ) {
                foreach( var categorySlotEntry in Data.data ) {
                    AppCategorySlotMessage categorySlot = (AppCategorySlotMessage)categorySlotEntry.Value;
                    if( categorySlot.BaseCategorySlot.category != null &&
                        Array.IndexOf(categorySlot.BaseCategorySlot.category, itemCategory) >= 0 ) {
                        return categorySlotEntry.Key;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Builds a new list on every call, so callers may change it without touching Data.
        /// </summary>
        public System.Collections.Generic.ICollection<AppCategorySlotMessage> AppCategorySlots
        {
          get
          {
              System.Collections.Generic.ICollection<AppCategorySlotMessage> result = new System.Collections.Generic.List<AppCategorySlotMessage>();
              foreach (AppCategorySlotMessage categorySlot in Data.data.Values)
              {
                  result.Add(categorySlot);
              }
              return result;
          }
        }

        // Get the category slot index for an item.
        public int GetCategorySlotIndexForItemId(int itemId)
        {
            // Missing data gives -1, the same as not found.
            if (Data == null)
            {
                return -1;
            }

            // Explicit membership wins over a category match; an item listed in slot 3 whose
            // category also matches slot 1 resolves to 3.
            int categorySlot = GetCategorySlotIndexFromSlotList(itemId);
            if (categorySlot != -1)
            {
                return categorySlot;
            }

            // Should be rare for this to be called because
            // there should exist a category slot for every in game Category ID defined in the items list.
            return GetCategorySlotIndexFromItemList(itemId);
        }
    }

    /// <summary>
    /// Holds one shop category id that starts at -1 until it is assigned.
    /// </summary>
    public class AppShopCategoryMessage
    {
        private int _bakeryShopCategoryId = -1;
        
        public AppShopCategoryMessage()
        {
        }
        
        public int BakeryShopCategoryId
        {
          get
          {
              return _bakeryShopCategoryId;
          }
          set
          {
              _bakeryShopCategoryId = value;
          }
        }
    }

    /// <summary>
    /// Holds a shop category id and item id, each starting at -1 until assigned.
    /// </summary>
    public class AppShopItemMessage
    {
        private int _bakeryShopCategoryId = -1;
        private int _bakeryShopItemId = -1;
        
        public AppShopItemMessage()
        {
        }
        
        public int BakeryShopCategoryId
        {
            get
            {
                return _bakeryShopCategoryId;
            }
            set
            {
                _bakeryShopCategoryId = value;
            }
        }
        
        public int BakeryShopItemId
        {
            get
            {
                return _bakeryShopItemId;
            }
            set
            {
                _bakeryShopItemId = value;
            }
        }

    }

    /// <summary>
    /// Builds per-slot shop listings from explicit or category-based items, filters out items that
    /// are not for sale, and extends the featured slot.
    /// </summary>
    public static class ShopItemListExtensions
    {
        private const int kFeaturedCategory = 0; // the category used for the featured category

        /// <summary>
        /// Only the featured slot is extended, with items unlocked at exactly the current level
        /// that its list does not already hold.
        /// </summary>
        public static System.Collections.Generic.List<AppItemMessage> GetShopItemsForCategorySlot(this AppCategorySlotList slotList, int category)
        {
            System.Collections.Generic.List<AppItemMessage> items = slotList.GetItemsForCategorySlot(category);
            if (category == kFeaturedCategory)
            {
                items.AddRange(GetAdditionalItemsUnlockedAtCurrentLevelList(items));
            }
            return items;
        }

        /// <summary>
        /// Ordering is left entirely to ShopItemSorter.
        /// </summary>
        public static System.Collections.Generic.List<AppItemMessage> GetSortedShopItemsForCategorySlot(this AppCategorySlotList slotList, int category)
        {
            return ShopItemSorter.GetSortedShopItemsForCategorySlot(slotList, category);
        }

        public static bool IsFeaturedItem(this AppCategorySlotList slotList, AppItemMessage itemMessage)
        {
            return slotList.GetFeaturedItems().Contains(itemMessage);
        }

        /// <summary>
        /// Index in the sorted listing, or -1 if absent; the listing is rebuilt on every call.
        /// </summary>
        public static int GetItemIndex(this AppCategorySlotList slotList, int category, int itemId)
        {
            System.Collections.Generic.List<AppItemMessage> items = slotList.GetSortedShopItemsForCategorySlot(category);
            for (int i = 0; i < items.Count; ++i)
            {
                if (items[i].ItemId == itemId)
                {
                    return i;
                }
            }
            return -1;
        }

        public static System.Collections.Generic.List<AppItemMessage> GetFeaturedItems(this AppCategorySlotList slotList)
        {
            return slotList.GetShopItemsForCategorySlot(kFeaturedCategory);
        }

        /// <summary>
        /// An unknown slot key gives an empty list. A non-empty itemIds list is used in its own
        /// order, and ids LoadById cannot resolve are skipped. Otherwise items are gathered from
        /// the slot's category ids. Either way the result is filtered before it is returned.
        /// </summary>
        private static System.Collections.Generic.List<AppItemMessage> GetItemsForCategorySlot(this AppCategorySlotList slotList, int category)
        {
            System.Collections.Generic.List<AppItemMessage> items = new System.Collections.Generic.List<AppItemMessage>();
    
            if (!slotList.ContainsKey(category))
            {
                return items;
            }
            
            AppCategorySlotMessage categorySlot = slotList[category];
                
            if (categorySlot.itemIds != null && categorySlot.itemIds.Count > 0)
            {
                foreach (int itemId in categorySlot.itemIds)
                {
                    AppItemMessage item = AppItemList.Instance.LoadById(itemId);
                    items.AddIfNotNull(item);
                }
            }
            else // Get the items dynamically based on the category slot's category properties.
            {
                var rawCbItems = GameContextModel<ItemDictionaryMessage, CellBoardItemList>.Instance.GetItemsForCategory(categorySlot.BaseCategorySlot.category);
                foreach (var rawCbItem in rawCbItems)
                {                
                    AppItemMessage item = AppItemList.Instance.LoadById (rawCbItem.CellBoardItem.itemId);
                    items.AddIfNotNull(item);
                }
            }

            return FilterOutNonMarketItems(items);
        }

        // Get items that are not explicitly specified in a category slot but have
        // category properties that are on a category slot and have a minimum level requirement equal to 
        // the current user level.
        private static System.Collections.Generic.List<AppItemMessage> GetAdditionalItemsUnlockedAtCurrentLevelList(System.Collections.Generic.IEnumerable<AppItemMessage> items)
        {
            // At level 1 or below nothing is added.
            if (GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level <= 1)
            {
                return new System.Collections.Generic.List<AppItemMessage>();
            }
            
            // Ids already in the listing, so no item is appended twice.
            System.Collections.Generic.HashSet<int> currentItemIds = new System.Collections.Generic.HashSet<int>();
            foreach ( AppItemMessage item in items )
            {
                currentItemIds.Add(item.ItemId);
            }
            
            // Union of the category ids of every slot; only items in one of these categories
            // qualify.
            System.Collections.Generic.HashSet<int> categoryIds = new System.Collections.Generic.HashSet<int>();
            foreach (AppCategorySlotMessage categorySlot in AppCategorySlotList.Instance.AppCategorySlots)
            {
                foreach (int categoryId in categorySlot.BaseCategorySlot.category)
                {
                    categoryIds.Add(categoryId);
                }
            }
            
            // Example: at level 6, an item with MinLevel 6 in category 4, which some slot covers,
            // and not already listed, is appended.
            System.Collections.Generic.HashSet<AppItemMessage> itemsUnlockedAtCurrentLevel =
                AppItemList.Instance.GetItemsUnlockedForLevel(GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level);

            System.Collections.Generic.List<AppItemMessage> additionalItems = new System.Collections.Generic.List<AppItemMessage>();
            foreach (AppItemMessage itemUnlockedAtCurrentLevel in itemsUnlockedAtCurrentLevel)
            {
                if (!currentItemIds.Contains(itemUnlockedAtCurrentLevel.ItemId) &&
                    categoryIds.Contains(itemUnlockedAtCurrentLevel.CellBoardItem.category))
                {
                    additionalItems.Add(itemUnlockedAtCurrentLevel);
                }
            }
            return FilterOutNonMarketItems(additionalItems);
        }

        /// <summary>
        /// Keeps the input order and drops doors and loot that the player does not hold in board
        /// storage.
        /// </summary>
        private static System.Collections.Generic.List<AppItemMessage> FilterOutNonMarketItems(System.Collections.Generic.List<AppItemMessage> itemList)
        {
            System.Collections.Generic.List<AppItemMessage> items = new System.Collections.Generic.List<AppItemMessage>();
            foreach (AppItemMessage item in itemList)
            {
                // don't display doors
                if (item.IsDoor) { continue; }
                if (item.CellBoardItem.IsLoot() && !BoardStorageManager.Instance.HasItem(item.ItemId))
                {
                    continue;
                }
                items.Add(item);
            }
            return items;
        }
    }
}
