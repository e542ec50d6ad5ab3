/*
 * Tests the repair flow of a board cell and the item rules behind the shop, against the server set
 * up by the ServerTest base. Each repair test first prepares the server's stored items or user
 * balance, then calls StartGame, so the app models load that prepared state. Repairs go through
 * AppRepairModel: buying the missing parts, repairing with the parts in storage, and fertilizing
 * to finish the build with gems. After a successful change, the test checks the client values,
 * steps the engine, and checks the server's copy as well. The last tests feed or edit item data
 * and check upgrade-chain limits, store-item rules and the shop's category slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Core.Initialization;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Items;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ItemRulesTests : ServerTest
{
    /// <summary>
    /// Ids shared with the loaded game data: the repair tests open the repair of kGrocerItemId at
    /// cell kGrocerCellId, and kBrickItemId is the part that repair asks for.
    /// </summary>
    private const ulong kGrocerCellId = 8;
    private const int kGrocerItemId = 7000001;
    private const int kBrickItemId = 7100001;


    /// <summary>What the game's start does: the converters, the board, then the game data.</summary>
    private static void StartGame()
    {
        CurrencyConverterFactory.SetCurrencyConverter(new AppCurrencyConverter());
        CurrencyManager.Instance.currencyPackageConverter = new AppCurrencyPackageConverter();
        // Fails the test at once if the board manager has no instance at this point, before any
        // game data is loaded.
        Assert.NotNull(BoardManager.Instance);
        LoadGameData();
    }

    /// <summary>
    /// Reads the client's gem balance; the tests compare it with ServerUser.Gems, which is the
    /// server's copy and only matches after a step.
    /// </summary>
    private static int Gems
    {
        get { return CurrencyManager.Instance.Data.Gems; }
    }

    /// <summary>
    /// Collects every GainItemEvent received while attached. Attach and detach each pass a new
    /// GainItemEvent(0, 0) to name the event. The test that uses this class detaches in a finally
    /// block, so the listener stays registered only while RepairItem runs, even if that call
    /// throws.
    /// </summary>
    private class GainListener : IEventListener
    {
        public readonly List<GainItemEvent> Gains = new List<GainItemEvent>();
        public void AttachToEvents() { EventManager.AttachListenerToEvent(new GainItemEvent(0, 0), this); }
        /// <summary>
        /// The cast relies on this listener being attached to GainItemEvent alone.
        /// </summary>
        public void OnEventReceived(IEvent eventReceived) { Gains.Add((GainItemEvent)eventReceived); }
        public void DetachFromEvents() { EventManager.DetachListenerForEvent(new GainItemEvent(0, 0), this); }
    }

    [Fact]
    public void J8_BuyAllMissingRepairPartsWithGems()
    {
        // With the server's stored items cleared, no bricks are held, so both parts have to be
        // bought.
        ServerBoard.storedItems.Clear();
        StartGame();
        var repair = new AppRepairModel(kGrocerCellId, kGrocerItemId);
        // Gem balance before the purchase; the later asserts subtract from it rather than use a
        // fixed number.
        int gems = Gems;

        // Two bricks at 2 gems each; the coin cost (200 of 500) is covered.
        Assert.True(repair.NeedsParts);
        // False because item parts are missing, not only currency.
        Assert.False(repair.PartsForRepair.NeedsOnlyCurrency);
        Assert.Equal(4, repair.BuyAllCost);
        Assert.True(repair.BuyAllParts());

        Assert.Equal(gems - 4, Gems);
        // The bought bricks are in client storage at once; the server's stored items only match
        // after the step below.
        Assert.Equal(2, BoardStorageManager.Instance.GetNumberInStorage(kBrickItemId));
        Assert.False(repair.NeedsParts);
        Engine.Step(0.1f);
        Assert.Equal(gems - 4, ServerUser.Gems);
        Assert.Equal(2, ServerBoard.storedItems[kBrickItemId]);
    }

    [Fact]
    public void BuyingAllPartsIsRefusedWhenTheGemsAreShort()
    {
        ServerBoard.storedItems.Clear();
        // 3 gems against the 4-gem cost of two bricks leaves the purchase 1 gem short.
        ServerUser.Gems = 3;
        StartGame();
        var repair = new AppRepairModel(kGrocerCellId, kGrocerItemId);

        Assert.False(repair.BuyAllParts());
        // 4 − 3 = 1. A refused purchase spends no gems and stores no bricks, as the next two
        // asserts check.
        Assert.Equal(1, repair.BuyAllPartsCurrencyMissing);
        Assert.Equal(3, Gems);
        Assert.Equal(0, BoardStorageManager.Instance.GetNumberInStorage(kBrickItemId));
    }

    [Fact]
    public void CoinsShortOfTheCostAreBoughtWithTheParts()
    {
        // Set before StartGame, so the client loads 150 coins.
        ServerUser.Coins = 150;
        StartGame();
        var repair = new AppRepairModel(kGrocerCellId, kGrocerItemId);
        int gems = Gems;

        // The bricks are in storage; 50 coins are missing, the 100-coin package costs 1 gem.
        Assert.True(repair.PartsForRepair.NeedsOnlyCurrency);
        Assert.Equal(1, repair.BuyAllCost);
        Assert.True(repair.BuyAllParts());
        // 150 held + the whole 100-coin package = 250. Buying parts adds the coins but does not
        // spend the repair's coin cost; only RepairItem spends it.
        Assert.Equal(250, CurrencyManager.Instance.Data.Coins);
        Engine.Step(0.1f);
        Assert.Equal(250, ServerUser.Coins);
        Assert.Equal(gems - 1, ServerUser.Gems);
    }

    [Fact]
    public void J9_RepairWithThePartsInHand_ThenJ7_FinishTheBuildingWithGems()
    {
        StartGame();
        var repair = new AppRepairModel(kGrocerCellId, kGrocerItemId);
        var gains = new GainListener();
        gains.AttachToEvents();
        // Counts OnRepairDelegate calls, so the test can check that the delegate runs exactly once
        // for a successful repair.
        int repaired = 0;
        repair.OnRepairDelegate += () => repaired++;
        try
        {
            Assert.True(repair.RepairItem());
        }
        finally
        {
            gains.DetachFromEvents();
        }

        Assert.Equal(1, repaired);
        Assert.Equal(kGrocerItemId, gains.Gains.Single().ItemId);
        // 500 − the 200-coin repair cost = 300, and both bricks are used up, leaving 0 in storage.
        Assert.Equal(300, CurrencyManager.Instance.Data.Coins);
        Assert.Equal(0, BoardStorageManager.Instance.GetNumberInStorage(kBrickItemId));
        // A positive TimeLeft shows that the build timer has started; while the cell is building,
        // a second RepairItem is refused.
        Assert.True(repair.TimeLeft > 0);
        Assert.False(repair.RepairItem());
        Engine.Step(0.1f);
        // Read after the step, once the repair has reached the server's board; IsBeingBuilt holds
        // until the build is finished.
        BaseCellMessage serverCell = ServerBoard.cells[kGrocerCellId].BaseCell;
        Assert.True(serverCell.IsBeingBuilt());
        Assert.Equal(300, ServerUser.Coins);

        // The whole build time (5 s) is left: the full fertilize cost, 2 gems.
        int gems = Gems;
        Assert.True(repair.FertilizeRepair());
        Assert.Equal(gems - 2, Gems);
        // Fertilizing ends the timer on the client at once; the server cell stops building only
        // after the next step.
        Assert.Equal(0, repair.TimeLeft);
        Engine.Step(0.1f);
        Assert.Equal(gems - 2, ServerUser.Gems);
        Assert.False(serverCell.IsBeingBuilt());
    }

    [Fact]
    public void RepairIsRefusedWhilePartsAreMissing()
    {
        // One brick of the two needed: it counts toward progress, but the repair does not start
        // and the brick stays in storage.
        ServerBoard.storedItems[kBrickItemId] = 1;
        StartGame();
        var repair = new AppRepairModel(kGrocerCellId, kGrocerItemId);

        Assert.False(repair.RepairItem());
        Assert.Equal(1, BoardStorageManager.Instance.GetNumberInStorage(kBrickItemId));
        Assert.Equal(1, repair.PartsForRepair[0].QuantityTowardProgress);
        // The client cell is still under construction, since no build was started.
        Assert.True(AppBoardCell().BaseCell.IsUnderConstruction());
    }

    [Fact]
    public void FertilizingWithoutTheGemsIsRefusedAndOffersGems()
    {
        // RepairItem uses parts and coins, so 1 gem does not stop it, but 1 gem is below the 2-gem
        // fertilize cost.
        ServerUser.Gems = 1;
        StartGame();
        var repair = new AppRepairModel(kGrocerCellId, kGrocerItemId);
        Assert.True(repair.RepairItem());
        Engine.Step(0.1f);

        Assert.False(repair.FertilizeRepair());
        Engine.Step(0.1f);
        Assert.Equal(1, Gems);
        Assert.True(repair.TimeLeft > 0);
        // The gem offer opens; closed, it leaves the static coin-animation event.
        var offer = UnityEngine.Object.FindObjectOfType<NotEnoughCurrencyView>();
        Assert.NotNull(offer);
        Assert.True(offer.gameObject.activeInHierarchy);
        offer.OnClosePressed();
        Engine.Step(0.1f);
    }


    /// <summary>
    /// Looks up the grocer cell in the client's board model; ServerBoard.cells holds the server's
    /// copy.
    /// </summary>
    private static AppCellMessage AppBoardCell()
    {
        return GameContextModel<BoardMessage, AppBoard>.Instance.GetCellById(kGrocerCellId);
    }

    /// <summary>
    /// Builds a bare board item in category 20 at minimum level 1. maxAllowed is the limit below
    /// every level key, upgradeItemId links the item to the next one in its chain, and limits maps
    /// player levels to limits.
    /// </summary>
    private static AppItemMessage Item(int itemId, int maxAllowed, int upgradeItemId = 0, IntToIntDictionaryMessage limits = null)
    {
        return new AppItemMessage
        {
            BaseItem = new BaseItemMessage { itemId = itemId, name = "item" + itemId },
            CellBoardItem = new CellBoardItemMessage { itemId = itemId, category = 20, minLevel = 1, maxAllowed = maxAllowed, upgradeItemId = upgradeItemId },
            itemLimits = limits
        };
    }

    [Fact]
    public void LimitForLevelTakesTheHighestLimitReachedFromTheBaseItemOfTheUpgradeChain()
    {
        // Item 1 upgrades to 2, so item 2 takes its limits from 1. Level 0 is below every key,
        // giving maxAllowed 40. Level 3 reaches key 1 but not key 5, giving 50. Level 7 reaches
        // both, and the highest key, 5, gives 60. Item 3 has no chain, no limits and maxAllowed 0,
        // which reads as int.MaxValue.
        var limits = new IntToIntDictionaryMessage();
        limits.data[1] = 50;
        limits.data[5] = 60;
        var items = new ItemDictionaryMessage();
        items.data[1] = Item(1, 40, upgradeItemId: 2, limits: limits);
        items.data[2] = Item(2, 0);
        items.data[3] = Item(3, 0);
        StartGame();
        // Fed after StartGame, so the lookups below find these three items.
        GameContextFeed.Feed("Items", items);
        AppItemMessage upgrade = AppItemList.Instance.LoadById(2);

        Assert.Equal(1, ItemUpgradeManager.Instance.BaseItemId(2));
        Assert.Equal(40, upgrade.LimitForLevel(0));
        Assert.Equal(50, upgrade.LimitForLevel(3));
        Assert.Equal(60, upgrade.LimitForLevel(7));
        Assert.Equal(int.MaxValue, AppItemList.Instance.LoadById(3).LimitForLevel(7));
    }

    [Fact]
    public void OnlyPlaceableFurnitureIsAStoreItem()
    {
        StartGame();

        // 2000001 is a store item. The brick, 9000001 and a message with only a BaseItem are not;
        // the last one shows that a missing CellBoardItem gives false rather than an exception.
        Assert.True(AppItemList.Instance.LoadById(2000001).IsStoreItem());
        Assert.False(AppItemList.Instance.LoadById(kBrickItemId).IsStoreItem());
        Assert.False(AppItemList.Instance.LoadById(9000001).IsStoreItem());
        Assert.False(new AppItemMessage { BaseItem = new BaseItemMessage { itemId = 1 } }.IsStoreItem());
    }

    [Fact]
    public void ShopSlotsListTheirItemsAndTheFeaturedSlotAddsTheLevelsNewItems()
    {
        // The player is at level 2, so the featured slot takes the level-2 items of the other
        // slots.
        ServerUser.Level = 2;
        StartGame();
        var items = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.Data;
        // Added straight into the loaded dictionary at minimum level 2, so it counts among the
        // level's new items once it is in storage.
        var loot = Item(2000009, 0);
        loot.CellBoardItem.isLoot = true;
        loot.CellBoardItem.minLevel = 2;
        items.data[2000009] = loot;
        AppCategorySlotList slots = AppCategorySlotList.Instance;

        // Kitchen lists its categories in item order; loot shows only while it is in storage.
        Assert.Equal(new[] { 2000001, 2000002, 3000001 }, slots.GetShopItemsForCategorySlot(1).Select(item => item.ItemId));
        BoardStorageManager.Instance.StoreBoardItem(2000009);
        Assert.Contains(2000009, slots.GetShopItemsForCategorySlot(1).Select(item => item.ItemId));
        // Featured: its own items, then the level-2 items of the other slots' categories.
        Assert.Equal(new[] { 5000002, 2000002, 2000009 }, slots.GetShopItemsForCategorySlot(0).Select(item => item.ItemId));
        // An unknown slot index gives an empty list, and 3000001 maps back to slot 1.
        Assert.Empty(slots.GetShopItemsForCategorySlot(42));
        Assert.Equal(1, slots.GetCategorySlotIndexForItemId(3000001));
    }
}
