/*
 * Drives the timed order board end to end: each test sets up the server's player state, starts the
 * scene, and then taps the board or presses view buttons while stepping the engine. It then checks
 * the client's views together with the server's gems, stored items, fulfilled counts and timer
 * fields. ServerSet and ServerCell look up the player's "TimedOrderList" entry and the board cell
 * with id 7 afresh on every read, so they always show the server's current state.
 * BuiltBoardWithOrders has to run before StartScene so that the scene loads an already built board
 * holding a drawn set. Tests that skip it load the board unbuilt or locked. The "Engine"
 * collection keeps these tests from running in parallel with the other engine tests.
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
using Belsavel.Game.TimedOrderSet;
using Belsavel.InputHandling;
using Belsavel.Items;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class TimedOrderSetTests : ServerTest
{
    /// <summary>
    /// Name of the scene object that Board() finds; the tests never hold on to the component it
    /// returns.
    /// </summary>
    private const string kBoard = "TimedOrderBoard_7";
    /// <summary>
    /// Id of the board's cell in ServerBoard.cells; both the server and the client's AppBoard are
    /// read with it.
    /// </summary>
    private const ulong kCellId = 7;
    private const int kCupcake = 9000001;
    private const int kPlank = 7100002;

    /// <summary>
    /// The cast throws if the player's "TimedOrderList" entry is of another message type.
    /// </summary>
    private AppTimedOrdersetMessage ServerSet { get { return (AppTimedOrdersetMessage)_server.Player["TimedOrderList"]; } }
    private BaseCellMessage ServerCell { get { return ServerBoard.cells[kCellId].BaseCell; } }

    /// <summary>The board built, with the server's own draw of a set that cools down until cooldown.</summary>
    private void BuiltBoardWithOrders(long cooldown)
    {
        // Marks the cell as no longer constructable and starts the set's timer now, with the given
        // cooldown. A cooldown of 0 leaves the set ready, and TimeUtils.Now + 120 leaves it
        // cooling for about 120 more units.
        ServerCell.isConstructable = false;
        ServerSet.AppTimerComponentMessage.startTime = TimeUtils.Now;
        ServerSet.AppTimerComponentMessage.cooldown = cooldown;
        // Answer returns null when the request is accepted, so a refusal fails the setup here
        // rather than later in the test; the tests then read the drawn orders as orders[0] and
        // orders[1].
        Assert.Null(ApiRequests.Answer(_server.Player, _server.Content, new TimedOrderRequestOrderMessage(), new List<string>()));
    }

    /// <summary>The views left open leave their HUD states; a scene load clears them.</summary>
    public override void Dispose()
    {
        // Runs before base.Dispose, so the HUD stack is reset while the engine is still in place.
        HUDStack.Instance.Reset();
        base.Dispose();
    }

    /// <summary>
    /// GameObject.Find runs again on each call, so the result always comes from the scene that is
    /// currently loaded.
    /// </summary>
    private static AppTimedOrderSetBehaviour Board()
    {
        return GameObject.Find(kBoard).GetComponent<AppTimedOrderSetBehaviour>();
    }

    /// <summary>Once the board is in the state, a tap through the game's input path, then its view.</summary>
    private static void TapBoard(Type state, string view)
    {
        // Waiting for the state first means the tap is handled by that state; otherwise a tap made
        // during a state change could open a different view.
        StepUntil(() => Board().CurrentState == state);
        // Tap returning false would mean the tap was not handled, so the test fails here rather
        // than timing out while it waits for the view.
        Assert.True(Board().GetComponent<TappableObject>().Tap());
        StepUntil(() => GameObject.Find(view) != null);
    }

    /// <summary>
    /// Reads only the first requirement of the order, which is enough because each order in these
    /// tests has a single requirement.
    /// </summary>
    private int Fulfilled(int order)
    {
        return ServerSet.orders[order].itemRequirementComponentMessage.requirements[0].fulfilledCount;
    }

    [Fact]
    public void J5_J6_J7_RepairTheBoardFromTheHud_FinishItWithGems_TapToStartTheOrders()
    {
        // Nothing on the server is prepared, so the board starts unbuilt and the HUD offers its
        // button.
        StartScene();
        Assert.NotNull(GameObject.Find("TimedOrderSetButton"));
        View<HUDView>("HUDView").OnTimedOrderSetButtonPressed();
        StepUntil(() => GameObject.Find("AppRepairDialog") != null);
        var repair = View<AppRepairView>("AppRepairDialog");
        // The repair needs two planks, and none are stored yet.
        Assert.Equal("0/2", Text("AppRepairDialog/Parts/AppPartsNeededItemCell(Clone)/Normal/Quantity"));
        Assert.Equal("4", Text("AppRepairDialog/BuyAllButton/Cost"));

        // With the planks missing the repair does nothing; two planks at 2 gems buy them.
        repair.OnRepair();
        repair.OnBuyAll();
        Engine.Step(0.1f);
        // After one step the cell is still under construction, gems drop from 20 to 16 (two planks
        // at 2 gems each) and both planks are stored. The buy-all cost label disappears once
        // nothing is missing.
        Assert.True(ServerCell.IsUnderConstruction());
        Assert.Equal(16, ServerUser.Gems);
        Assert.Equal(2, ServerBoard.storedItems[kPlank]);
        Assert.Null(Text("AppRepairDialog/BuyAllButton/Cost"));

        // The repair builds the cell the server's answer brought, not a stale copy of it.
        repair.OnRepair();
        // Checked straight after OnRepair and before any engine step, so the client has already
        // applied the build to its own cell.
        Assert.False(AppBoard.Instance.GetCellById(kCellId).BaseCell.IsUnderConstruction());
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("AppRepairDialog"));
        Assert.True(ServerCell.IsBeingBuilt());
        // Once the repair has started, the HUD button is gone.
        Assert.Null(GameObject.Find("TimedOrderSetButton"));

        TapBoard(typeof(AppTimedOrderSetIsBeingBuiltState), "TimedOrderSetRepairProgressSlider");
        // The fertilize price is read from its label rather than fixed, and the gem check below
        // uses that same number.
        int cost = int.Parse(Text("TimedOrderSetRepairProgressSlider/FertilizeButton/Cost"));
        View<AppRepairProgressView>("TimedOrderSetRepairProgressSlider").OnFertilizeRepairClicked();
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("TimedOrderSetRepairProgressSlider"));
        Assert.Equal(16 - cost, ServerUser.Gems);
        Assert.False(ServerCell.IsBeingBuilt());

        // Once its time is over the board waits for a tap, which starts the first set (the empty
        // set of the start has not expired meanwhile).
        System.Threading.Thread.Sleep(1100);
        // The needs-click state is reached only after the build time has passed; its tap shows the
        // completion particles.
        TapBoard(typeof(AppTimedOrderSetNeedsClickStateBehaviour), "ResourceCompleteParticles(Clone)");
        StepUntil(() => AppTimedOrdersetManager.Instance.GetCurrentOrders().Count == 2);
        Assert.False(((AppCellMessage)ServerBoard.cells[kCellId]).needsTap);
        Assert.True(ServerSet.AppTimerComponentMessage.started);
        // The started set runs about 120 units from now; the range 118 to 120 allows for time that
        // passes during the test.
        Assert.InRange(ServerSet.AppTimerComponentMessage.timeout - TimeUtils.Now, 118, 120);
        StepUntil(() => Board().CurrentState == typeof(AppTimedOrderSetReadyState));
    }

    [Fact]
    public void J8_J10_J11_J12_BuyAnOrderAndTheRestWithGems_DeliverTheSetForItsLoot()
    {
        // A cooldown of 0 makes the set ready as soon as the scene loads.
        BuiltBoardWithOrders(0);
        StartScene();
        TapBoard(typeof(AppTimedOrderSetReadyState), "TimedOrderSetPopup");
        var popup = View<TimedOrderSetView>("TimedOrderSetPopup");
        Assert.Equal("0/1", Text("TimedOrderSetCell_1/Quantity/Label"));
        // Buy-all prices both unfilled orders at 6 gems, which is 3 gems per order.
        Assert.Equal("6", Text("TimedOrderSetPopup/BuyAllButton/Cost"));
        // The countdown is matched only on its minutes, because the seconds keep moving while the
        // test runs.
        Assert.Matches("^00:0[12]:", Text("TimedOrderSetPopup/Timer/Countdown"));

        // Unfilled orders are not sent.
        popup.OnSendOrdersPressed();
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("TimedOrderSetRewardDialog"));
        // Both orders are still on the server and no reward dialog has opened.
        Assert.Equal(2, ServerSet.orders.Count);

        View<TimedOrderSetItemView>("TimedOrderSetCell_0").OnBuyButtonPressed();
        Engine.Step(0.1f);
        Assert.Equal("1/1", Text("TimedOrderSetCell_0/Quantity/Label"));
        // Buying order 0 alone costs 3 gems (20 to 17) and fills only that order.
        Assert.Equal(new[] { 17, 1, 0 }, new[] { ServerUser.Gems, Fulfilled(0), Fulfilled(1) });

        popup.OnBuyAllPressed();
        Engine.Step(0.1f);
        // Buy-all now charges only for the one order still open: 17 to 14.
        Assert.Equal(new[] { 14, 1, 1 }, new[] { ServerUser.Gems, Fulfilled(0), Fulfilled(1) });
        Assert.True(GameObject.Find("TimedOrderSetPopup/DeliverButton").activeSelf);

        // The server grants the loot that the same hash picks: 40 coins or a flower pot.
        int coins = ServerUser.Coins;
        // Returns 0 when no flower pot is stored, so a missing key does not throw.
        Func<int> pots = () => ServerBoard.storedItems.TryGetValue(5000001, out int count) ? count : 0;
        int potsBefore = pots();
        popup.OnSendOrdersPressed();
        StepUntil(() => GameObject.Find("TimedOrderSetRewardDialog") != null);
        Engine.Step(0.1f);
        // A coin reward adds 40 coins and no pot (1 + 0), and a pot reward adds one pot and no
        // coins (0 + 1). Either way the sum is 1, so a double reward or a missing one fails.
        Assert.Equal(1, (ServerUser.Coins - coins) / 40 + pots() - potsBefore);
        // Delivering puts the set on a cooldown of about 120 units.
        Assert.InRange(ServerSet.AppTimerComponentMessage.cooldown - TimeUtils.Now, 118, 120);

        View<TimedOrderSetRewardView>("TimedOrderSetRewardDialog").OnCollectButtonPressed();
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("TimedOrderSetRewardDialog"));
        // With the reward collected, the popup stays open and shows its cooldown overlay.
        Assert.Equal("New orders are on their way.", Text("TimedOrderSetPopup/CooldownOverlay/Description"));
    }

    [Fact]
    public void J13_J14_J16_SkipTheCooldownWithGems_ARefreshSpendsNothing_InfoShowsTheGuide()
    {
        // The cooldown ends 120 units from now, so the board opens in its on-cooldown state.
        BuiltBoardWithOrders(TimeUtils.Now + 120);
        StartScene();
        TapBoard(typeof(AppTimedOrderSetOnCooldownStateBehaviour), "TimedOrderSetPopup");
        var popup = View<TimedOrderSetView>("TimedOrderSetPopup");
        // No order quantities are shown while the set cools down.
        Assert.Null(Text("TimedOrderSetCell_0/Quantity/Label"));

        popup.OnRefreshOrdersPressed();
        StepUntil(() => GameObject.Find("TimedOrderSetRefreshDialog") != null);
        View<TimedOrderSetRefreshConfirmView>("TimedOrderSetRefreshDialog").OnConfirmRefreshPressed();
        popup.OnInfoPressed();
        StepUntil(() => GameObject.Find("TimedOrderSetTutorialDialog") != null);
        // Opening the tutorial closed the refresh dialog.
        Assert.Null(GameObject.Find("TimedOrderSetRefreshDialog"));
        Assert.Equal("Timed orders", Text("TimedOrderSetTutorialDialog/headerText"));
        Assert.Null(GameObject.Find("TimedOrderSetTutorialDialog/GoButton"));
        // After the refresh and the info dialog the gems are still at their starting 20.
        Assert.Equal(20, ServerUser.Gems);

        // The whole cooldown is left: its whole price, 5 gems.
        popup.OnSpeedUpCooldownPressed();
        Engine.Step(0.1f);
        Assert.Equal(15, ServerUser.Gems);
        // The speed-up ends the cooldown at once, and the orders appear again.
        Assert.True(ServerSet.AppTimerComponentMessage.cooldown <= TimeUtils.Now);
        Assert.Equal("0/1", Text("TimedOrderSetCell_0/Quantity/Label"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J10_J13_TooFewGemsForAnOrderOrTheCooldownOfferGemsAndChangeNothing(bool cooling)
    {
        // Two gems are below both prices seen in the other tests: 3 for one order and 5 for the
        // whole cooldown.
        ServerUser.Gems = 2;
        BuiltBoardWithOrders(cooling ? TimeUtils.Now + 120 : 0);
        StartScene();
        TapBoard(cooling ? typeof(AppTimedOrderSetOnCooldownStateBehaviour) : typeof(AppTimedOrderSetReadyState), "TimedOrderSetPopup");

        // Nothing is sent for the server to refuse.
        string log = CaptureLog(() =>
        {
            if (cooling)
            {
                View<TimedOrderSetView>("TimedOrderSetPopup").OnSpeedUpCooldownPressed();
            }
            else
            {
                View<TimedOrderSetItemView>("TimedOrderSetCell_0").OnBuyButtonPressed();
            }
            StepUntil(() => GameObject.Find("NotEnoughCurrencyDialog") != null);
            Engine.Step(0.1f);
        });
        // The server's refusals contain "refused"; their absence shows that the client never sent
        // the purchase.
        Assert.DoesNotContain("refused", log);
        Assert.Equal(new[] { 2, 0 }, new[] { ServerUser.Gems, Fulfilled(0) });
        // The cooldown is still in the future only in the cooling case, so the speed-up changed
        // nothing.
        Assert.Equal(cooling, ServerSet.AppTimerComponentMessage.cooldown > TimeUtils.Now);
    }

    [Fact]
    public void AnOrderKeyFromBeforeTheSetWasReloadedBuysNothing()
    {
        BuiltBoardWithOrders(0);
        StartScene();
        AppTimedOrdersetManager manager = AppTimedOrdersetManager.Instance;
        // The key is taken before the same set message is fed in again, which reloads the set on
        // the client.
        string key = manager.GetCurrentOrders()[0].Key;
        GameContextFeed.Feed("TimedOrderList", ServerSet);

        // After the reload the old key matches no order, so the purchase returns false. Gems stay
        // at 20 and both orders stay unfilled.
        Assert.False(manager.CompleteOrderWithFavor(key));
        Engine.Step(0.1f);
        Assert.Equal(new[] { 20, 0, 0 }, new[] { ServerUser.Gems, Fulfilled(0), Fulfilled(1) });
    }

    [Fact]
    public void J9_J15_CookAnOrderAtItsOven_SeeThePrizesInTheShop()
    {
        BuiltBoardWithOrders(0);
        StartScene();
        TapBoard(typeof(AppTimedOrderSetReadyState), "TimedOrderSetPopup");

        // The action button on order 1 closes the popup and shows a highlight arrow.
        View<TimedOrderSetItemView>("TimedOrderSetCell_1").OnActionButtonPressed();
        StepUntil(() => GameObject.Find("TimedOrderSetPopup") == null);
        Assert.NotNull(GameObject.Find("HighlightArrow"));

        TapBoard(typeof(AppTimedOrderSetReadyState), "TimedOrderSetPopup");
        // Seeing the prizes closes the popup and opens the shop with its first category selected.
        View<TimedOrderSetView>("TimedOrderSetPopup").OnSeePrizesPressed();
        StepUntil(() => GameObject.Find("ShopSlider") != null);
        Assert.Null(GameObject.Find("TimedOrderSetPopup"));
        Assert.True(View<Toggle>("ShopCategoryCell_0").isOn);
    }

    [Fact]
    public void J1_ASetThatRanOutExpiresAndCoolsDown()
    {
        BuiltBoardWithOrders(0);
        // The set's timeout is already one unit in the past when the scene starts.
        ServerSet.AppTimerComponentMessage.timeout = TimeUtils.Now - 1;
        StartScene();

        // The client expires the set by itself, and the server then starts a cooldown that lies in
        // the future.
        StepUntil(() => ServerSet.AppTimerComponentMessage.cooldown > TimeUtils.Now);
        Assert.True(AppTimedOrdersetManager.Instance.IsOnCooldown());
        StepUntil(() => Board().CurrentState == typeof(AppTimedOrderSetOnCooldownStateBehaviour));
    }

    [Fact]
    public void J4_ALockedBoardTellsTheLevelItNeeds()
    {
        ((AppItemMessage)((ItemDictionaryMessage)_server.Content["Items"]).data[6100001]).CellBoardItem.minLevel = 3;
        ((AppConstantsMessage)_server.Content["AppConstants"]).OrdersetSurfaceMinLevel = 3;
        // Both the board item's minLevel and the constants' OrdersetSurfaceMinLevel are raised to
        // 3, so the HUD button is absent and the board is locked.
        StartScene();
        Assert.Null(GameObject.Find("TimedOrderSetButton"));

        TapBoard(typeof(AppTimedOrderSetLockedState), "LevelLockedDialog");
        Assert.Equal("Timed Orders", Text("LevelLockedDialog/headerLabel"));
        // The locked dialog names the level the board needs, taken from the raised minimum.
        Assert.Equal("Level 3", Text("LevelLockedDialog/levelLabel"));
        View<LevelLockedView>("LevelLockedDialog").OnClosePressed();
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("LevelLockedDialog"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ALevelUpShowsAnUnlockedBoardUnderConstruction_ABuiltOneStaysBuilt(bool built)
    {
        // When built, the board is already constructed; when not, it needs level 2 and starts
        // surface locked.
        if (built)
        {
            BuiltBoardWithOrders(0);
        }
        else
        {
            ((AppItemMessage)((ItemDictionaryMessage)_server.Content["Items"]).data[6100001]).CellBoardItem.minLevel = 2;
        }
        StartScene();
        StepUntil(() => Board().CurrentState == (built ? typeof(AppTimedOrderSetReadyState) : typeof(AppTimedOrderSetSurfaceLockedState)));

        // Raising the player to level 2 leaves a built board ready and turns a locked one into one
        // under construction. Two engine steps pass before the state is read.
        GameContextFeed.Feed("UserInfo", new AppUserInfoMessage { Level = 2 });
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.Equal(built ? typeof(AppTimedOrderSetReadyState) : typeof(AppTimedOrderSetIsUnderConstructionState), Board().CurrentState);
    }

    [Fact]
    public void J17_J19_ServedItemsFillTheOrders_TheRemindersFollowTheSet()
    {
        BuiltBoardWithOrders(0);
        StartScene();
        StepUntil(() => Board().CurrentState == typeof(AppTimedOrderSetReadyState));
        AppTimedOrdersetManager manager = AppTimedOrdersetManager.Instance;

        // A ready set schedules exactly one reminder, due 85 to 90 units from now.
        ILocalNotification reminder = Board().GetScheduledNotification().Single();
        Assert.Equal("Your orders are running out of time!", reminder.NotificationMessage);
        Assert.InRange(reminder.TimeRemaining, 85, 90);

        // Order 1 counts as a craft order while it is unfilled.
        Assert.True(manager.IsCraftTimedOrder(1));
        // Serving three cupcakes returns 1 and completes the set; afterwards order 1 is no longer
        // a craft order.
        Assert.Equal(1, manager.FulfillRequirement(kCupcake, 3));
        Assert.True(manager.IsComplete());
        Assert.False(manager.IsCraftTimedOrder(1));
        StepUntil(() => Board().CurrentState == typeof(AppTimedOrderSetReadyToCollectStateBehaviour));
    }

    [Fact]
    public void TheServerRefusesWhatTheSetsTimesAndOrdersDoNotAllow()
    {
        // The cooldown ends 60 units from now, so every action that needs a ready or running set
        // is refused.
        BuiltBoardWithOrders(TimeUtils.Now + 60);
        // Each change event is stamped with the current time and applied by the server's rules.
        // The result is null when the event is accepted, or the refusal text when it is not.
        Func<IChangeEvent, string> apply = changeEvent =>
        {
            changeEvent.ChangeEventMessage.time = TimeUtils.Now;
            return ChangeEventRules.Apply(_server.Player, _server.Content, (ProtobufMessage)changeEvent, new List<string>());
        };

        Assert.StartsWith("the set cools down", apply(new TimedOrderStartOrderSetChangeEventMessage()));
        Assert.StartsWith("the set runs until", apply(new TimedOrderExpireOrderSetChangeEventMessage()));
        Assert.Equal("the orders are not filled", apply(new TimedOrderCompleteOrdersetChangeEventMessage()));
        // Only orders 0 and 1 exist, so order 2 is refused.
        Assert.Equal("no order 2", apply(new TimedOrderCompleteOrderWithFavorChangeEventMessage(3, 2)));
        Assert.StartsWith("costs 30 Gems", apply(new TimedOrderCompleteOrdersetWithFavorChangeEventMessage(30)));
        // None of the refusals changed gems or fills.
        Assert.Equal(new[] { 20, 0, 0 }, new[] { ServerUser.Gems, Fulfilled(0), Fulfilled(1) });

        Assert.Null(apply(new TimedOrderSpeedUpCooldownWithFavorChangeEventMessage(5)));
        // The first speed-up was accepted and ended the cooldown, so the same request is now
        // refused.
        Assert.Equal("the set is not cooling down", apply(new TimedOrderSpeedUpCooldownWithFavorChangeEventMessage(5)));
        Assert.Null(apply(new TimedOrderCompleteOrderWithFavorChangeEventMessage(3, 1)));
        // 20 − 5 for the speed-up − 3 for order 1 leaves 12 gems, and only order 1 is filled.
        Assert.Equal(new[] { 12, 0, 1 }, new[] { ServerUser.Gems, Fulfilled(0), Fulfilled(1) });
    }
}
