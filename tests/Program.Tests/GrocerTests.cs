/*
 * Plays the start scene's grocer buildings through their views and the game's input path, against
 * the server data in _server, and checks both the server's player data and the labels on screen.
 * The helpers read the server's board (ServerCell, Stored, ServerStock), wait for a grocer state
 * and tap it (TapGrocer), and press an item cell's button followed by one frame (Press). Dispose
 * closes any open grocer dialog and resets the HUD stack before the base teardown, so views do not
 * carry into the next test. The last test calls ChangeEventRules.Apply directly, so the server's
 * refusal texts are checked without the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Grocer;
using Belsavel.InputHandling;
using Server;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GrocerTests : ServerTest
{
    /// <summary>
    /// Item ids of the Fruit Stand grocer and two of its ingredients, used as keys into the
    /// server's grocer stock and stored items.
    /// </summary>
    private const int kFruitStand = 7000002;
    private const int kApple = 8000002;
    private const int kStrawberry = 8000003;

    private AppCellMessage ServerCell(ulong cellId)
    {
        return (AppCellMessage)ServerBoard.cells[cellId];
    }

    private int Stored(int itemId)
    {
        // An item that is not stored counts as 0, so assertions can compare counts directly.
        return ServerBoard.storedItems.TryGetValue(itemId, out int count) ? count : 0;
    }

    /// <summary>The Fruit Stand's stock of the ingredient as the server keeps it.</summary>
    private UserGrocerItemMessage ServerStock(int itemId)
    {
        // The lookup goes first by the grocer building's item id, then by the ingredient's item
        // id.
        return ((UserGrocerDictionaryMessage)_server.Player["UserGrocerItems"]).data[kFruitStand].data[itemId];
    }

    /// <summary>
    /// The views left open leave their HUD states, which a scene load clears; a grocer dialog left
    /// open would follow the next test's shops.
    /// </summary>
    public override void Dispose()
    {
        GameObject dialog = GameObject.Find("GrocerDialog");
        if (dialog != null)
        {
            // The dialog is closed through its own button and given a frame to finish closing, so
            // it is gone before the HUD stack is reset.
            dialog.GetComponent<GrocerView>().OnCloseTapped();
            Engine.Step(0.1f);
        }
        HUDStack.Instance.Reset();
        base.Dispose();
    }

    private static GrocerShopBehaviour Grocer(string name)
    {
        return View<GrocerShopBehaviour>(name);
    }

    /// <summary>
    /// Once the grocer is in the state (the fully built one with its restocking state), a tap
    /// through the game's input path, then its view.
    /// </summary>
    private static void TapGrocer(string name, Type state, string view)
    {
        // Asking for the fully built state also accepts the restocking state, because a built
        // grocer that has sold out moves there and still opens its dialog when tapped.
        StepUntil(() => Grocer(name).CurrentStateType == state
            || state == typeof(GrocerIsFullyBuiltStateBehaviour) && Grocer(name).CurrentStateType == typeof(GrocerStateRestockingStateBehaviour));
        // Tap returns true when the tap was taken; the helper then steps until the named view has
        // appeared.
        Assert.True(Grocer(name).GetComponent<TappableObject>().Tap());
        StepUntil(() => GameObject.Find(view) != null);
    }

    private static void Press(string cell, Action<GrocerElementCollectionItemView> button)
    {
        button(View<GrocerElementCollectionItemView>(cell));
        Engine.Step(0.1f);
    }

    [Fact]
    public void J1_J3_J4_J5_RepairTheGrocer_FinishItWithGems_TapToOpenIt()
    {
        StartScene();
        TapGrocer("Grocer_8", typeof(GrocerIsUnderConstructionStateBehaviour), "AppRepairDialog");
        // The repair dialog shows that both needed parts are held; the repair then uses them and
        // 200 coins, taking coins from 500 to 300 and stored 7100001 to 0.
        Assert.Equal("2/2", Text("AppRepairDialog/Parts/AppPartsNeededItemCell(Clone)/Normal/Quantity"));
        View<AppRepairView>("AppRepairDialog").OnRepair();
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("AppRepairDialog"));
        Assert.True(ServerCell(8).BaseCell.IsBeingBuilt());
        Assert.Equal(new[] { 300, 0 }, new[] { ServerUser.Coins, Stored(7100001) });

        // A tap while it is built shows its progress and ends nothing.
        TapGrocer("Grocer_8", typeof(GrocerIsBeingBuiltStateBehaviour), "GrocerRepairProgressSlider");
        Assert.True(ServerCell(8).BaseCell.IsBeingBuilt());
        View<AppRepairProgressView>("GrocerRepairProgressSlider").OnFertilizeRepairClicked();
        Engine.Step(0.1f);
        // Finishing the build with gems costs 2, which takes the 20 gems to 18 and ends the
        // building state.
        Assert.Equal(18, ServerUser.Gems);
        Assert.False(ServerCell(8).BaseCell.IsBeingBuilt());

        // Real time has to pass before the finished grocer is in its needs-a-tap state.
        System.Threading.Thread.Sleep(1100);
        TapGrocer("Grocer_8", typeof(GrocerNeedsClickStateBehaviour), "ResourceCompleteParticles(Clone)");
        StepUntil(() => !ServerCell(8).needsTap);
        // Once the final tap has cleared needsTap on the server, the grocer has the component that
        // opens its shop when it is selected.
        Assert.NotNull(Grocer("Grocer_8").GetComponent<ShowGrocerPopupOnSelected>());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J3_J4_APartOrTheGemsShortChangeNothingAndOfferGems(bool building)
    {
        // With 1 gem and only 1 of the 2 parts, both the gem finish and the buy-all are short, so
        // the not-enough-currency dialog opens and gems, parts and the 500 coins stay as they
        // were.
        ServerUser.Gems = 1;
        ServerBoard.storedItems[7100001] = 1;
        if (building)
        {
            // Not constructable and a start time ahead puts cell 8 into its being-built state when
            // the scene starts.
            ServerCell(8).BaseCell.isConstructable = false;
            ServerCell(8).BaseCell.startTime = TimeUtils.Now + 60;
        }
        StartScene();
        if (building)
        {
            TapGrocer("Grocer_8", typeof(GrocerIsBeingBuiltStateBehaviour), "GrocerRepairProgressSlider");
            View<AppRepairProgressView>("GrocerRepairProgressSlider").OnFertilizeRepairClicked();
        }
        else
        {
            TapGrocer("Grocer_8", typeof(GrocerIsUnderConstructionStateBehaviour), "AppRepairDialog");
            View<AppRepairView>("AppRepairDialog").OnRepair();
            View<AppRepairView>("AppRepairDialog").OnBuyAll();
        }
        StepUntil(() => GameObject.Find("NotEnoughCurrencyDialog") != null);
        Assert.Equal(new[] { 1, 1, 500 }, new[] { ServerUser.Gems, Stored(7100001), ServerUser.Coins });
        // A grocer that was building is still building, and an unbuilt one has not started.
        Assert.Equal(building, ServerCell(8).BaseCell.IsBeingBuilt());
    }

    [Fact]
    public void J2_ALockedGrocerTellsItsLevel_AndUnlocksAtIt()
    {
        StartScene();
        // A locked grocer answers a tap with its level dialog and not with the repair dialog.
        TapGrocer("DryGoods_12", typeof(GrocerIsLockedStateBehaviour), "LevelLockedDialog");
        Assert.Equal("Level 3", Text("LevelLockedDialog/levelLabel"));
        Assert.Null(GameObject.Find("AppRepairDialog"));

        // Feeding level 3 through the same path as a server answer unlocks the grocer while the
        // scene is running.
        GameContextFeed.Feed("UserInfo", new AppUserInfoMessage { Level = 3 });
        StepUntil(() => Grocer("DryGoods_12").CurrentStateType == typeof(GrocerIsUnderConstructionStateBehaviour));
    }

    [Fact]
    public void J6_J8_J9_J12_BuyTheStock_RestockWithGems_APantryFullBuysNothing()
    {
        StartScene();
        TapGrocer("FruitStand_11", typeof(GrocerIsFullyBuiltStateBehaviour), "GrocerDialog");
        Assert.Equal(new[] { "Fruit Stand", "40/50" }, new[] { Text("GrocerDialog/nameLabel"), Text("GrocerDialog/storageLabel") });
        Assert.Equal(new[] { "Apple", "5", "10/10" }, new[] { Text("GrocerItemCell_0/nameLabel"), Text("GrocerItemCell_0/priceLabel"), Text("GrocerItemCell_0/stockLabel") });

        // Stock is left: no restock.
        Press("GrocerItemCell_0", cell => cell.OnRestockTapped());
        for (int i = 0; i < 10; i++)
        {
            Press("GrocerItemCell_0", cell => cell.OnBuyTapped());
        }
        Assert.Equal(new[] { 450, 20, 10, 10 }, new[] { ServerUser.Coins, ServerUser.Gems, Stored(kApple), ServerStock(kApple).inventoryUsed });
        Assert.Equal(new[] { "0/10", "50/50", "10" }, new[] { Text("GrocerItemCell_0/stockLabel"), Text("GrocerDialog/storageLabel"), Text("GrocerItemCell_0/RestockButton/Cost") });
        View<GrocerView>("GrocerDialog").OnCloseTapped();
        Engine.Step(0.1f);
        // After the close the grocer shows as not fully stocked and is in its restocking state.
        Assert.False(View<Animator>("FruitStand_11").GetBool("IsFullyStocked"));
        Assert.Equal(typeof(GrocerStateRestockingStateBehaviour), Grocer("FruitStand_11").CurrentStateType);

        // Reopened with the pantry full.
        TapGrocer("FruitStand_11", typeof(GrocerStateRestockingStateBehaviour), "StorageFullSlider");
        Press("GrocerItemCell_0", cell => cell.OnRestockTapped());
        // Restocking costs 10 gems (20 to 10) and resets inventoryUsed to 0. The purchase after it
        // is refused because storage is full, so coins stay 450 and apples stay 10.
        Assert.Equal(new[] { 10, 0 }, new[] { ServerUser.Gems, ServerStock(kApple).inventoryUsed });
        Assert.Equal("10/10", Text("GrocerItemCell_0/stockLabel"));
        Press("GrocerItemCell_0", cell => cell.OnBuyTapped());
        Assert.Equal(new[] { 450, 10 }, new[] { ServerUser.Coins, Stored(kApple) });
        View<GrocerView>("GrocerDialog").OnCloseTapped();
        // Once stocked again the grocer returns to the fully built state and its animator flag.
        StepUntil(() => Grocer("FruitStand_11").CurrentStateType == typeof(GrocerIsFullyBuiltStateBehaviour));
        Assert.True(View<Animator>("FruitStand_11").GetBool("IsFullyStocked"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void HUD_J10_TheFoodListOpensTheShop_UnlockAnIngredientForItsThreePrices(int foodLists)
    {
        // Foodlist3 is the number of food lists the player holds; unlocking costs 20 coins, 1 gem
        // and 1 food list.
        ServerUser.Foodlist3 = foodLists;
        StartScene();
        View<HUDView>("HUDView").OnExtraCurrencyButtonPressed();
        StepUntil(() => GameObject.Find("GrocerItemCell_1") != null);
        Assert.Equal("Strawberry", Text("GrocerItemCell_1/nameLabel"));
        Assert.Equal(new[] { "20", "1", "1" }, new[] { Text("GrocerItemCell_1/Locked/Coins"), Text("GrocerItemCell_1/Locked/Gems"), Text("GrocerItemCell_1/Locked/FoodList") });

        Press("GrocerItemCell_1", cell => cell.OnUnlockTapped());
        // With one list the unlock succeeds: 500 to 480 coins, 20 to 19 gems, 0 lists left, and 3
        // strawberries stored, which takes storage from 40 to 43. With no list nothing changes.
        Assert.Equal(foodLists == 1, ServerUser.UnlockedItems.Contains(kStrawberry.ToString()));
        Assert.Equal(foodLists == 1 ? new[] { 480, 19, 0, 3 } : new[] { 500, 20, 0, 0 }, new[] { ServerUser.Coins, ServerUser.Gems, ServerUser.Foodlist3, Stored(kStrawberry) });
        Assert.Equal(foodLists == 1 ? "43/50" : "40/50", Text("GrocerDialog/storageLabel"));
        // Unlocked ahead of its level, Strawberry can't be bought yet.
        Assert.Equal(new[] { true, false }, new[] { GameObject.Find("GrocerItemCell_0/BuyButton") != null, GameObject.Find("GrocerItemCell_1/BuyButton") != null });
    }

    [Fact]
    public void J4_TheFinishNowCostFallsWithTheTimeLeft()
    {
        // Cell 8 is building with one minute left, and finishing it now costs 2 gems.
        ServerCell(8).BaseCell.isConstructable = false;
        ServerCell(8).BaseCell.startTime = TimeUtils.Now + 60;
        StartScene();
        TapGrocer("Grocer_8", typeof(GrocerIsBeingBuiltStateBehaviour), "GrocerRepairProgressSlider");
        Assert.Equal("2", Text("GrocerRepairProgressSlider/FertilizeButton/Cost"));

        // 2 of its 5 seconds left: the next tick shows what finishing takes.
        ServerCell(8).BaseCell.startTime = AppBoard.Instance.GetCellById(8).BaseCell.startTime = TimeUtils.Now + 2;
        Engine.Step(1f);
        Assert.Equal("1", Text("GrocerRepairProgressSlider/FertilizeButton/Cost"));
        View<AppRepairProgressView>("GrocerRepairProgressSlider").OnFertilizeRepairClicked();
        Engine.Step(0.1f);
        Assert.Equal(19, ServerUser.Gems);
    }

    [Fact]
    public void J5_J7_J14_AGrocerGettingReadyKeepsItsShop_NextStepsToIt()
    {
        ServerCell(8).BaseCell.isConstructable = false;
        ServerCell(8).BaseCell.startTime = TimeUtils.Now + 60;
        ServerCell(8).needsTap = true;
        StartScene();
        TapGrocer("FruitStand_11", typeof(GrocerIsFullyBuiltStateBehaviour), "GrocerDialog");
        // While Grocer_8 is still building, the Fruit Stand dialog offers no Next button.
        Assert.Null(GameObject.Find("GrocerDialog/NextButton"));
        View<GrocerView>("GrocerDialog").OnCloseTapped();
        Engine.Step(0.1f);

        // Its building time passes.
        ServerCell(8).BaseCell.startTime = AppBoard.Instance.GetCellById(8).BaseCell.startTime = TimeUtils.Now - 1;
        TapGrocer("Grocer_8", typeof(GrocerNeedsClickStateBehaviour), "ResourceCompleteParticles(Clone)");
        StepUntil(() => !ServerCell(8).needsTap);
        Assert.Equal("Grocer", Grocer("Grocer_8").GrocerModel.GrocerName);
        Assert.Equal("Fruit Stand", Grocer("FruitStand_11").GrocerModel.GrocerName);

        TapGrocer("FruitStand_11", typeof(GrocerIsFullyBuiltStateBehaviour), "GrocerDialog");
        // A purchase updates the board: the dialog stays on its shop.
        Press("GrocerItemCell_0", cell => cell.OnBuyTapped());
        StepUntil(() => ServerBoard.storedItems.ContainsKey(kApple));
        Assert.Equal("Fruit Stand", Text("GrocerDialog/nameLabel"));
        // Next moves the dialog to the other finished grocer, which sells only Flour, so there is
        // no second item cell.
        View<GrocerView>("GrocerDialog").OnNextTapped();
        Engine.Step(0.1f);
        Assert.Equal(new[] { "Grocer", "Flour" }, new[] { Text("GrocerDialog/nameLabel"), Text("GrocerItemCell_0/nameLabel") });
        Assert.Null(GameObject.Find("GrocerItemCell_1"));
    }

    [Theory]
    [InlineData(20)]
    [InlineData(3)]
    public void J11_BuyTheUpgradesPartsAndUpgradeForMoreStock(int gems)
    {
        ServerUser.Gems = gems;
        StartScene();
        TapGrocer("FruitStand_11", typeof(GrocerIsFullyBuiltStateBehaviour), "GrocerDialog");
        View<GrocerView>("GrocerDialog").OnUpgradeTapped();
        StepUntil(() => GameObject.Find("GrocerUpgradeDialog") != null);
        // Buying all parts for the upgrade costs 4 gems, which is why 3 gems fails and 20
        // succeeds.
        Assert.Equal(new[] { "Upgrade to stock 5 more items.", "4" }, new[] { Text("GrocerUpgradeDialog/infoLabel"), Text("GrocerUpgradeDialog/BuyAllButton/Cost") });

        View<GrocerUpgradeView>("GrocerUpgradeDialog").OnBuyAllTapped();
        Engine.Step(0.1f);
        View<GrocerUpgradeView>("GrocerUpgradeDialog").OnUpgradeTapped();
        Engine.Step(0.1f);
        if (gems < 4)
        {
            Assert.NotNull(GameObject.Find("NotEnoughCurrencyDialog"));
            // When short, the grocer keeps its item id and the server keeps 3 gems and 500 coins.
            Assert.Equal(new[] { kFruitStand, 3, 500 }, new[] { ServerCell(11).BaseCell.itemId, ServerUser.Gems, ServerUser.Coins });
            return;
        }
        Assert.Null(GameObject.Find("GrocerUpgradeDialog"));
        // The upgrade turns the grocer into item 7000003 and costs 4 gems (20 to 16) and 100 coins
        // (500 to 400). Stock grows from 10 to 15, and no further upgrade is offered.
        Assert.Equal(new[] { 7000003, 16, 400 }, new[] { ServerCell(11).BaseCell.itemId, ServerUser.Gems, ServerUser.Coins });
        Assert.Equal("15/15", Text("GrocerItemCell_0/stockLabel"));
        Assert.Null(GameObject.Find("GrocerDialog/UpgradeButton"));
    }

    [Fact]
    public void J13_ABuildingGrocerAndARestockingIngredientScheduleTheirNotifications()
    {
        ServerCell(8).BaseCell.isConstructable = false;
        ServerCell(8).BaseCell.startTime = TimeUtils.Now + 30;
        ((UserGrocerDictionaryMessage)_server.Player["UserGrocerItems"]).data[kFruitStand] = new UserGrocerMessage
        {
            data = { [kApple] = new UserGrocerItemMessage { inventoryUsed = 10, lastRestockTime = TimeUtils.Now - 20 } }
        };
        StartScene();
        Engine.Step(0.1f);

        var built = Grocer("Grocer_8").GetScheduledNotification().Single();
        Assert.Equal("Your Grocer is built!", built.NotificationMessage);
        // The ranges allow for the time the scene takes to start after the start times were set.
        Assert.InRange(built.TimeRemaining, 25, 30);
        var restocked = Grocer("FruitStand_11").GetScheduledNotification().Single();
        Assert.Equal("Apple has been restocked.", restocked.NotificationMessage);
        Assert.Equal(new[] { LocalNotificationPriority.kItemRestocked, kApple }, new[] { restocked.Priority, restocked.Id });
        Assert.InRange(restocked.TimeRemaining, 35, 40);
    }

    [Fact]
    public void TheRegistryHasNoGrocerForACellOrItemNotOnTheBoard()
    {
        StartScene();
        // Only cells on the board are found, and the Oven's item id 2000001 has no grocer.
        Assert.Equal(8UL, GrocerOrderRegistry.GrocerOrderWithCellId(8).cellId);
        Assert.Null(GrocerOrderRegistry.GrocerOrderWithCellId(99));
        Assert.Null(GrocerOrderRegistry.GrocerOrderWithItemId(2000001));
    }

    [Fact]
    public void TheServerRefusesWhatTheGrocersStockLevelStorageAndPricesDoNotAllow()
    {
        // Sets the event's time to now and runs the server's rules on the player data. The result
        // is null when the event is applied and a refusal text when it is not.
        Func<IChangeEvent, string> apply = changeEvent =>
        {
            changeEvent.ChangeEventMessage.time = TimeUtils.Now;
            return ChangeEventRules.Apply(_server.Player, _server.Content, (ProtobufMessage)changeEvent, new List<string>());
        };

        Assert.Equal("cell 8 is no built grocer of item 8000001", apply(new PurchaseIngredientChangeEventMessage(8, 8000001, 1)));
        Assert.Equal("cell 11 is no built grocer of item 8000001", apply(new PurchaseIngredientChangeEventMessage(11, 8000001, 1)));
        Assert.Equal("item 8000003 needs level 3", apply(new PurchaseIngredientChangeEventMessage(11, kStrawberry, 1)));
        Assert.Equal("the grocer has item 8000002 left", apply(new PurchaseIngredientSpeedUpChangeEventMessage(11, kApple, 0)));
        // 41 stored items plus 10 apples would come to 51 of the 50 slots; with 40 stored, the 10
        // fit exactly.
        ServerBoard.storedItems[8000001] = 41;
        Assert.Equal("no room in storage for item 8000002", apply(new PurchaseIngredientChangeEventMessage(11, kApple, 10)));
        ServerBoard.storedItems[8000001] = 40;
        Assert.Null(apply(new PurchaseIngredientChangeEventMessage(11, kApple, 10)));
        Assert.Equal("the grocer has no 1 of item 8000002 left", apply(new PurchaseIngredientChangeEventMessage(11, kApple, 1)));
        // A speed-up costing 30 gems is refused while the player holds 20, and the earlier
        // purchase stays: 450 coins, 10 stored and 10 used.
        Assert.StartsWith("costs 30 Gems", apply(new PurchaseIngredientSpeedUpChangeEventMessage(11, kApple, 30)));
        Assert.Equal(new[] { 450, 20, 10, 10 }, new[] { ServerUser.Coins, ServerUser.Gems, Stored(kApple), ServerStock(kApple).inventoryUsed });

        ServerUser.Gems = 0;
        Assert.Equal("costs 20 coins, 1 gems and 1 food lists", apply(new UnlockIngredientChangeEventMessage(11, kStrawberry)));
        ServerUser.Gems = 1;
        // With 1 gem the unlock goes through, taking 20 coins (450 to 430), the gem and the food
        // list, and storing 3 strawberries; a second unlock is refused.
        Assert.Null(apply(new UnlockIngredientChangeEventMessage(11, kStrawberry)));
        Assert.Equal("item 8000003 is unlocked already", apply(new UnlockIngredientChangeEventMessage(11, kStrawberry)));
        Assert.Equal(new[] { 430, 0, 0, 3 }, new[] { ServerUser.Coins, ServerUser.Gems, ServerUser.Foodlist3, Stored(kStrawberry) });

        // The upgrade brings the whole stock back.
        ServerBoard.storedItems[7100002] = 2;
        Assert.Null(apply(new UpgradeCellChangeEventMessage(11, 7000003)));
        Assert.Equal(new long[] { 0, 0 }, new[] { ServerStock(kApple).inventoryUsed, ServerStock(kApple).lastRestockTime });
    }
}
