/*
 * Exercises the order board, its special loot customers and weighted loot picks against a live
 * scene and the in-process game server. Most tests first edit the server's player or content
 * records, then start the scene and act through the same view handlers the buttons call. They step
 * engine frames until a dialog or label appears, then check three things: the server's records,
 * the managers' state and the shown text. The "Engine" collection keeps these tests from running
 * in parallel, since they share the engine, its objects and the managers' singleton instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.OrderBoard;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.Loot;
using Belsavel.OrderBoard;
using Belsavel.OrderBoard.ChangeEvents;
using Belsavel.UI;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class OrderBoardTests : ServerTest
{
    /// <summary>
    /// Item ids used by the tests; any other bare numbers below are used as they stand.
    /// </summary>
    private const int kCupcake = 9000001;
    private const int kFoodCritic = 9500001;

    /// <summary>
    /// These read the server's own copy of the player's slots and tickets, so asserts see what the
    /// server stored rather than what the client shows.
    /// </summary>
    private OrderSlotListMessage ServerSlots { get { return (OrderSlotListMessage)_server.Player["OrderBoardSlotList"]; } }
    private OrderTicketListMessage ServerTickets { get { return (OrderTicketListMessage)_server.Player["OrderBoardTicketList"]; } }

    /// <summary>A tap on the board through the game's input path, then its dialog.</summary>
    private static void TapBoard(string dialog)
    {
        // Tap goes through the board object's TappableObject, and the assert holds the test to a
        // tap that was accepted.
        Assert.True(GameObject.Find("OrderBoard_6").GetComponent<TappableObject>().Tap());
        StepUntil(() => GameObject.Find(dialog) != null);
    }

    private static OrderBoardCollectionElementView Cell(int index)
    {
        // Cells are named by slot index, so Cell(1) is the view for slot 1.
        return GameObject.Find("OrderBoardCell_" + index).GetComponent<OrderBoardCollectionElementView>();
    }

    [Fact]
    public void J1_J6_J11_TheBoardShowsItsSlotsAndTheNextOneLocked()
    {
        StartScene();
        TapBoard("OrderBoardDialog");

        // Slot 0 starts filled, so it offers plain delivery and no gem delivery, while slot 1 is
        // unfilled and offers gem delivery for 6 gems.
        Assert.True(GameObject.Find("OrderBoardCell_0/Normal/DeliverButton").activeSelf);
        Assert.Null(GameObject.Find("OrderBoardCell_0/Normal/DeliverGemButton"));
        Assert.Equal("6", Text("OrderBoardCell_1/Normal/DeliverGemButton/GemCost"));
        Assert.Equal("Unlocks at level 3", Text("OrderBoardCell_2/Locked/UnlockLabel"));

        // Pressing a required item's recipe shows a slider naming where it is made.
        GameObject.Find("OrderBoardCell_0").GetComponentInChildren<OrderBoardRequiredItemView>().OnRecipePressed();
        StepUntil(() => GameObject.Find("MessageSlider") != null);
        Assert.Equal("Oven", Text("MessageSlider/messageLabel"));
    }

    [Fact]
    public void J5_ALockedBoardTellsTheLevelItNeeds()
    {
        ((AppItemMessage)((ItemDictionaryMessage)_server.Content["Items"]).data[6020000]).CellBoardItem.minLevel = 3;
        // Item 6020000's minLevel was raised to 3 before the scene starts, so the tap opens the
        // level-locked dialog rather than the board.
        StartScene();
        TapBoard("LevelLockedDialog");

        Assert.Equal("Order Board", Text("LevelLockedDialog/headerLabel"));
        Assert.Equal("Level 3", Text("LevelLockedDialog/levelLabel"));
        // No expansion is needed here, so that label stays hidden and Text returns null.
        Assert.Null(Text("LevelLockedDialog/expansionLabel"));
        GameObject.Find("LevelLockedDialog").GetComponent<LevelLockedView>().OnClosePressed();
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("LevelLockedDialog"));
    }

    [Fact]
    public void J7_DeliveringAFilledOrderGrantsItsRewardsAndLootAndRaisesTheLevel()
    {
        StartScene();
        TapBoard("OrderBoardDialog");
        int coins = ServerUser.Coins;

        // Slot 1 is not filled, so pressing deliver brings no reward dialog and sends nothing that
        // grants rewards.
        Cell(1).OnDeliverButtonPressed();
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("OrderBoardRewardDialog"));

        string log = CaptureLog(() =>
        {
            Cell(0).OnDeliverButtonPressed();
            StepUntil(() => GameObject.Find("OrderBoardRewardDialog") != null);
        });
        Assert.Contains("OrderBoardCompleteOrderChangeEventMessage applied", log);

        // The server grants the order's rewards and picks the same loot from the hash.
        AppOrderSlot cooling = OrderBoardManager.Instance.GetOrderSlotForIndex(0);
        // Loot coins are summed from the client's view of the loot, which must match the server's
        // pick for the test to pass. For example, 100 coins before, 30 reward and 15 loot coins
        // must come to 145.
        int lootCoins = OrderBoardManager.Instance.GetLootRewards(0).Where(reward => reward.DisplayText() == "Coins").Sum(reward => reward.Count());
        Assert.Equal(coins + 30 + lootCoins, ServerUser.Coins);
        Assert.Equal("Bake sale", ServerSlots.slots[0].name);
        Assert.Equal("Bake sale", cooling.Name);
        // The ticket ids stay "1", "2", "3" after the completion uses ticket "1", so the server
        // keeps three tickets in the list.
        Assert.Equal(new[] { "1", "2", "3" }, ServerTickets.tickets.Select(ticket => ticket.id));
        Assert.Equal(2, ServerUser.Level);

        GameObject.Find("OrderBoardRewardDialog").GetComponent<TimedOrderSetRewardView>().OnCollectButtonPressed();
        Engine.Step(0.1f);
        // After the reward is collected, the delivered slot shows its refreshing state.
        Assert.True(GameObject.Find("OrderBoardCell_0/Refreshing").activeSelf);
        Assert.Equal("2", Text("HUDView/ExpButton/LevelLabel"));
        Assert.Equal(ServerUser.Coins.ToString(), Text("HUDView/CoinButton/CoinLabel"));
    }

    [Fact]
    public void J9_J2_J10_J3_DiscardingAsksForTicketsAndASpeedUpBringsTheNextOrder()
    {
        // Dropping the third ticket leaves two, so the second discard below leaves one.
        ServerTickets.tickets.RemoveAt(2);
        StartScene();
        TapBoard("OrderBoardDialog");

        Cell(1).OnRefreshButtonPressed();
        StepUntil(() => GameObject.Find("OrderBoardDeleteConfirmDialog") != null);
        Assert.Equal("Party order", Text("OrderBoardDeleteConfirmDialog/orderNameLabel"));
        GameObject.Find("OrderBoardDeleteConfirmDialog").GetComponent<OrderBoardDeleteConfirmView>().OnClosePressed();
        Engine.Step(0.1f);
        Assert.True(GameObject.Find("OrderBoardCell_1/Normal").activeSelf);

        // One ticket left after the discard: the board waits for the server's new tickets.
        Cell(1).OnRefreshButtonPressed();
        StepUntil(() => GameObject.Find("OrderBoardDeleteConfirmDialog") != null);
        GameObject.Find("OrderBoardDeleteConfirmDialog").GetComponent<OrderBoardDeleteConfirmView>().OnConfirmPressed();
        // Confirming shows the processing dialog at once, before any frame is stepped.
        Assert.NotNull(GameObject.Find("ProcessingViewDialog"));
        StepUntil(() => GameObject.Find("ProcessingViewDialog") == null);
        Assert.Equal(3, ServerTickets.tickets.Count);
        Assert.Equal(new[] { kCupcake }, ServerTickets.tickets.Select(ticket => ticket.itemRequirements[0].itemId).Distinct());
        // The discarded slot cools for 20 seconds from its start time.
        Assert.Equal(ServerSlots.slots[1].startTime + 20, ServerSlots.slots[1].readyTime);
        StepUntil(() => GameObject.Find("OrderBoardCell_1/Refreshing") != null);

        int gems = ServerUser.Gems;
        Cell(1).OnSpeedUpButtonPressed();
        StepUntil(() => GameObject.Find("OrderBoardCell_1/Normal") != null);
        Assert.Equal("Bake sale", Text("OrderBoardCell_1/Normal/OrderName"));
        // The speed-up cost is not fixed here, so the test only checks that between 1 and 4 gems
        // were spent.
        Assert.InRange(ServerUser.Gems, gems - 4, gems - 1);
        Assert.True(ServerSlots.slots[1].readyTime <= TimeUtils.Now);

        // Discards empty the local queue while the throttle holds the requests back; the next
        // request that goes out brings tickets the board takes.
        while (OrderBoardManager.Instance.DiscardSlot(1))
        {
        }
        // One frame lets the throttled request state settle. The six-second real sleep then lets
        // the throttle window pass, so the next frames can send the request.
        Engine.Step(0.1f);
        System.Threading.Thread.Sleep(6000);
        // The local queue is empty, so this discard is refused and the pending ticket request goes
        // out.
        Assert.False(OrderBoardManager.Instance.DiscardSlot(1));
        StepUntil(() => GameObject.Find("ProcessingViewDialog") == null);
        Assert.True(OrderBoardManager.Instance.DiscardSlot(1));
    }

    [Fact]
    public void J8_J10_GemsFinishAnOrderOrSpeedUpACooldownOnlyWhenThereAreEnough()
    {
        StartScene();
        TapBoard("OrderBoardDialog");
        int gems = ServerUser.Gems;

        Cell(1).OnDeliverGemButtonPressed();
        StepUntil(() => GameObject.Find("OrderBoardRewardDialog") != null);
        // Gem delivery takes the 6 gems the cell showed, and the server puts the next order, "Bake
        // sale", in slot 1.
        Assert.Equal(gems - 6, ServerUser.Gems);
        Assert.Equal("Bake sale", ServerSlots.slots[1].name);
        GameObject.Find("OrderBoardRewardDialog").GetComponent<TimedOrderSetRewardView>().OnCollectButtonPressed();
        Engine.Step(0.1f);

        // The delivered slot cools for the submit cooldown, whose speed-up costs more than is left.
        Cell(1).OnSpeedUpButtonPressed();
        StepUntil(() => GameObject.Find("NotEnoughCurrencyDialog") != null);
        Assert.Equal(gems - 6, ServerUser.Gems);
        GameObject.Find("NotEnoughCurrencyDialog").GetComponent<AndroidBackDefaultHideBehavior>().OnBackButtonPressed();
        Engine.Step(0.1f);

        CurrencyManager.Instance.SpendCurrency(CurrencyManager.Instance.GetBalance(CurrencyType.Gems), CurrencyType.Gems);
        ServerSlots.slots[0].ticketInfos[0].fulfilledCount = 0;
        // Server and client both reset slot 0's fulfilled count, so the slot needs gems to finish,
        // and none are left after spending the whole balance.
        OrderBoardManager.Instance.GetOrderSlotForIndex(0).ItemRequirements[0].FulfilledCount = 0;
        Cell(0).OnDeliverGemButtonPressed();
        StepUntil(() => GameObject.Find("NotEnoughCurrencyDialog") != null);
        // The refused gem delivery leaves slot 0 with its order.
        Assert.Equal("Morning order", ServerSlots.slots[0].name);
    }

    [Fact]
    public void J12_ProducedItemsFillTheReadySlotsInOrder()
    {
        StartScene();
        OrderBoardManager board = OrderBoardManager.Instance;

        // The board can take 4 cupcakes in all. It takes no servings of item 8000001, and offering
        // 6 cupcakes reports 2.
        Assert.Equal(4, board.GetCountConsumedByOrderBoard(kCupcake));
        Assert.True(board.CanOrderBoardConsumeServing(kCupcake));
        Assert.False(board.CanOrderBoardConsumeServing(8000001));
        Assert.Equal(2, board.AddOrderItems(kCupcake, 6));
        // The cupcakes complete slot 1, and the board reports Finished with nothing left to pay
        // for slot 1.
        Assert.True(board.CanCompleteSlot(1));
        Assert.Equal(OrderBoardState.Finished, board.GetCurrentState());
        Assert.Equal(0, board.GetPartialCompleteFavorCost(1));
    }

    [Fact]
    public void J13_J14_RemindersAndArrivalsFollowTheCooldownsAndTheSpawnSchedule()
    {
        StartScene();
        TapBoard("OrderBoardDialog");
        Cell(0).OnDeliverButtonPressed();
        Engine.Step(0.1f);
        // The single reminder is for slot 0. Its 58 to 60 seconds of remaining time allow for the
        // frames stepped since delivery.
        var reminder = GameObject.Find("OrderBoard_6").GetComponent<OrderBoardBehaviour>().GetScheduledNotification().Single();
        Assert.Equal(0, reminder.Id);
        Assert.InRange(reminder.TimeRemaining, 58, 60);

        // Never left: the customer is at its highest weight, and its reminder a full intervalMax away.
        LootCustomerManager customers = LootCustomerManager.Instance;
        // A customer that never left weighs 20. It weighs 12 when it left 180 seconds ago and 0
        // when it left 30 seconds ago, and with no weight no customer item is offered.
        LootCustomerMessage critic = LootCustomerList.Instance.LoadById(kFoodCritic);
        Assert.Equal(20, customers.SpawnProbability(critic));
        Assert.Equal(300, customers.GetScheduledNotification().Single().TimeRemaining);
        UserLootCustomerList.Instance.UpdateLastLeaveTime(kFoodCritic, TimeUtils.Now - 180);
        Assert.Equal(12, customers.SpawnProbability(critic));
        UserLootCustomerList.Instance.UpdateLastLeaveTime(kFoodCritic, TimeUtils.Now - 30);
        Assert.Equal(0, customers.SpawnProbability(critic));
        Assert.Equal(0, customers.PossibleLootCustomerItemId(new List<int>()));
        // 301 seconds after leaving is past the 300-second reminder time, so no reminder is
        // scheduled.
        UserLootCustomerList.Instance.UpdateLastLeaveTime(kFoodCritic, TimeUtils.Now - 301);
        Assert.Empty(customers.GetScheduledNotification());
        Assert.Equal(0, customers.PossibleLootCustomerItemId(new List<int> { kFoodCritic }));
    }

    [Fact]
    public void J15_TappingASpecialCustomerRecordsItsLeaveAndGrantsItsLoot()
    {
        StartScene();
        var customer = new GameObject("FoodCritic").AddComponent<LootCustomer>();
        customer.customerItemId = kFoodCritic;
        int coins = ServerUser.Coins;
        // Flower pots already in storage, so the drop can be counted by difference.
        int pots = ((BoardMessage)_server.Player["Board"]).storedItems.GetValueOrDefault(5000001);

        string log = CaptureLog(() =>
        {
            customer.CollectLoot(Vector3.zero);
            Engine.Step(0.1f);
        });
        Assert.Contains("LootCustomerCTATappedChangeEventMessage applied", log);
        long leaveTime = ((UserLootCustomerDictionaryMessage)_server.Player["UserLootCustomers"]).data[kFoodCritic].LastLeaveTime;
        Assert.Equal(UserLootCustomerList.Instance.LoadById(kFoodCritic).LastLeaveTime, leaveTime);
        // One drop: 25 coins or a flower pot into storage.
        int potsGot = ((BoardMessage)_server.Player["Board"]).storedItems.GetValueOrDefault(5000001) - pots;
        // Exactly one drop must arrive: 25 coins give 1 + 0, a pot gives 0 + 1, and anything else
        // fails.
        Assert.Equal(1, (ServerUser.Coins - coins) / 25 + potsGot);

        // Within intervalMin the tap is turned down and nothing goes to the server.
        Assert.False(LootCustomerManager.Instance.UpdateLastLeaveTime(kFoodCritic, Vector3.zero));
        Assert.DoesNotContain("LootCustomerCTATapped", CaptureLog(() => Engine.Step(0.1f)));
    }

    [Fact]
    public void TheServerRefusesUnfilledOrOutOfTurnOrdersAndRaisesTheLevelAsFarAsTheExperienceGoes()
    {
        // With 100 experience on slot 0's rewards, the one accepted completion raises the level to
        // 5.
        ServerSlots.slots[0].rewards.expCount = 100;
        var unfilled = new OrderBoardCompleteOrderChangeEventMessage();
        unfilled.Initialize(1, "1", new Dictionary<int, int>(), "1");
        var filled = new OrderBoardCompleteOrderChangeEventMessage();
        filled.Initialize(0, "1", new Dictionary<int, int>(), "1");
        ChangeEventController.Instance.AddChangeEvent(unfilled);
        ChangeEventController.Instance.AddChangeEvent(new OrderBoardDiscardTicketChangeEventMessage(1, "2"));
        ChangeEventController.Instance.AddChangeEvent(new OrderBoardAddSlotChangeEventMessage(3, "1"));
        ChangeEventController.Instance.AddChangeEvent(filled);
        Engine.Step(0.1f);

        // Slot 1 keeps "Party order", so neither the unfilled completion nor the discard naming
        // ticket "2" changed it. No third slot is added, and slot 0 takes "Bake sale" from ticket
        // "1".
        Assert.Equal(new[] { "Bake sale", "Party order" }, ServerSlots.slots.Select(slot => slot.name));
        Assert.Equal(new[] { "1", "2", "3" }, ServerTickets.tickets.Select(ticket => ticket.id));
        Assert.Equal(5, ServerUser.Level);
    }

    [Fact]
    public void LootIsPickedByWeightTheSameForTheSameHash()
    {
        var loot = new LootDropDictionaryMessage();
        // Weights 1, 0 and 3 make id 3 expected about 150 times in 200 picks. The asserted range
        // of 120 to 180 allows for hash spread, and weight 0 is never picked.
        loot.data["Entry"] = new LootEntryMessage { drops = { new LootDropMessage { id = 1, weight = 1 }, new LootDropMessage { id = 2, weight = 0 }, new LootDropMessage { id = 3, weight = 3 } } };
        var picks = new List<ILootDrop>();
        for (int i = 0; i < 200; i++)
        {
            loot.SelectLoot("Entry", "17000000" + i, picks);
        }
        var again = new List<ILootDrop>();
        loot.SelectLoot("Entry", "170000007", again);
        // An entry that does not exist adds nothing, so "again" holds only the pick for hash
        // "170000007", the same object as the eighth pick above.
        loot.SelectLoot("Missing", "1", again);

        Assert.Equal(200, picks.Count);
        Assert.Same(picks[7], again.Single());
        Assert.DoesNotContain(picks, drop => drop.LootDropId == 2);
        Assert.InRange(picks.Count(drop => drop.LootDropId == 3), 120, 180);
    }
}
