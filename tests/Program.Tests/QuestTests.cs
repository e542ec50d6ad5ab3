/*
 * Drives quests through the running scene and the in-process server. The HUD and quest dialog are
 * checked, and timed orders and harvests must count toward tasks. Completion rewards and chain
 * progress are covered, as are expired quests and the gem-paid last chance. Task action commands
 * and tutorial actions are exercised too. Tests change the server's quest progress, board or timed
 * orders before StartScene, act through view handlers with Press, and compare the server's quest
 * records, stored items and gems with the dialogs' labels. Server rules are also called directly:
 * a non-null answer means a refusal, and a null answer means the change was accepted.
 */
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.Tutorials.Actions;
using Belsavel.QuestActions;
using Belsavel.Quests;
using Belsavel.Quests.ChangeEvents;
using Belsavel.Tutorials;
using Server;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class QuestTests : ServerTest
{
    private const int kFlowerPot = 5000001;
    private const int kPainting = 5100001;

    /// <summary>
    /// Quest progress on the server, keyed by quest id; a quest taken off is removed from this map.
    /// </summary>
    private Dictionary<int, QuestProgressMessage> ServerQuests
    {
        get { return ((SharedQuestProgressMapMessage)_server.Player["QuestProgress"]).data; }
    }

    public override void Dispose()
    {
        // The HUD stack's instance is reset before the server stops, so a hidden or stacked HUD
        // state from one test does not reach the next.
        HUDStack.Instance.Reset();
        base.Dispose();
    }

    private static void OpenQuestDialog()
    {
        View<HUDView>("HUDView").OnQuestButtonPressed();
        StepUntil(() => GameObject.Find("QuestDialog") != null);
    }

    /// <summary>
    /// Finds the named object's component, calls the handler on it, then steps one frame so the
    /// result can show.
    /// </summary>
    private static void Press<T>(string name, System.Action<T> press) where T : Component
    {
        press(View<T>(name));
        Engine.Step(0.1f);
    }

    private int Stored(int itemId)
    {
        // Items never stored count as 0 rather than throwing.
        return ServerBoard.storedItems.TryGetValue(itemId, out int count) ? count : 0;
    }

    [Fact]
    public void J20_TheHudOpensTheQuestDialogOnTheFirstQuest_TheListSelectsAnother_TheArrowPointsOutUnseenQuests()
    {
        StartScene();
        // The arrow shows HasNew before any quest has been opened.
        Assert.Equal(QuestArrowModel.QuestStatus.HasNew, QuestUIManager.Instance.ArrowModel.Status);
        OpenQuestDialog();
        Assert.Equal(new[] { "Courier Rush", "0/2", "Complete 2 timed orders", "0/2", "Painting" },
            new[] { Text("QuestDialog/ChainHeader/Name"), Text("QuestDialog/ChainHeader/Progress/QuestChainProgressView(Clone)/progressLabel"),
                    Text("QuestTaskItemCell_0/Description"), Text("QuestTaskItemCell_0/Progress"), Text("QuestDialog/Rewards/QuestRewardView(Clone)/rewardInfoLabel") });
        // The first quest belongs to a chain, so it uses the chain header and the plain header
        // stays hidden.
        Assert.Null(Text("QuestDialog/Header/Name"));

        // Another quest, of no chain: the first was seen.
        Press<QuestListItemView>("QuestListItemCell_1", cell => cell.OnItemTapped());
        // Quest 2 has no chain and shows in the plain header. Selecting it marks quest 1 as seen
        // on the server, but not quest 2 yet.
        Assert.Equal(new[] { "Party Order", "Complete 1 order set" }, new[] { Text("QuestDialog/Header/Name"), Text("QuestTaskItemCell_0/Description") });
        Assert.True(ServerQuests[1].seen);
        Assert.False(ServerQuests[2].seen);

        // Closing sees the second; the third is unseen still, and an unknown id opens the first.
        View<Belsavel.UI.ReusableDialog>("QuestDialog").Hide();
        // The frame after hiding lets quest 2's seen state reach the server.
        Engine.Step(0.1f);
        Assert.True(ServerQuests[2].seen);
        Assert.Equal(QuestArrowModel.QuestStatus.HasNew, QuestUIManager.Instance.ArrowModel.Status);
        // Quest id 99 is not known, so the dialog falls back to the first quest.
        QuestViewController.Present(new QuestViewController(99), Belsavel.UI.ViewPresentation.Immediate);
        StepUntil(() => GameObject.Find("QuestDialog") != null);
        Assert.Equal("Courier Rush", Text("QuestDialog/ChainHeader/Name"));
    }

    [Fact]
    public void J18_FinishedTimedOrdersCountTowardTheTask_TheQuestCompletesForItsRewardAndTheChainGoesOn()
    {
        ((AppCellMessage)ServerBoard.cells[7]).BaseCell.isConstructable = false;
        // The timed order set is started now, and the server's request for orders must answer
        // null, meaning it was accepted.
        var set = (AppTimedOrdersetMessage)_server.Player["TimedOrderList"];
        set.AppTimerComponentMessage.startTime = TimeUtils.Now;
        Assert.Null(ApiRequests.Answer(_server.Player, _server.Content, new TimedOrderRequestOrderMessage(), new List<string>()));
        StartScene();
        System.Func<int, string> order = index => AppTimedOrdersetManager.Instance.GetCurrentOrders()[index].Key;
        // Gems are set to exactly the first order's favor cost on both server and client, so
        // nothing is left for the second order. The client adds the difference between the cost
        // and its balance.
        int cost = AppTimedOrdersetManager.Instance.GetFavorSpeedupCostForOrder(order(0));
        ServerUser.Gems = cost;
        CurrencyManager.Instance.AddCurrency(cost - CurrencyManager.Instance.GetBalance(CurrencyType.Gems), CurrencyType.Gems);
        Assert.True(AppTimedOrdersetManager.Instance.CompleteOrderWithFavor(order(0)));
        Engine.Step(0.1f);

        // An unpaid order counts nothing.
        Assert.False(AppTimedOrdersetManager.Instance.CompleteOrderWithFavor(order(1)));
        // Only the paid order counts: quest 1's task reads 1, while quest 2's stays 0.
        Engine.Step(0.1f);
        Assert.Equal(new List<int> { 1 }, ServerQuests[1].taskProgress);
        Assert.Equal(new List<int> { 0 }, ServerQuests[2].taskProgress);
        OpenQuestDialog();
        Assert.Equal("1/2", Text("QuestTaskItemCell_0/Progress"));
        Press<QuestListItemView>("QuestListItemCell_1", cell => cell.OnItemTapped());
        Assert.Equal("0/1", Text("QuestTaskItemCell_0/Progress"));

        // A craft of the chain's second quest is locked by it; its first quest is the one listed.
        AppCraftMessage craft = AppCraftList.Instance.LoadById(2);
        craft.questId = 4;
        Assert.True(craft.IsLockedByTask());
        Assert.True(VisibleQuestList.Instance.IsQuestIdOrParentVisible(4, out int visible));
        Assert.Equal(1, visible);

        // The rest bought at once, which the game sends after the quest's completion: the quest
        // completes and closes the dialog, its painting is given, the chain's second quest starts.
        int paintings = Stored(kPainting);
        // 100 gems on both sides pay for the rest of the set, which completes quest 1's two-order
        // task.
        ServerUser.Gems = 100;
        CurrencyManager.Instance.AddCurrency(100, CurrencyType.Gems);
        Assert.True(AppTimedOrdersetManager.Instance.CompleteOrdersetWithFavor());
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("QuestDialog"));
        Assert.True(ServerQuests[1].completed);
        Assert.Equal(paintings + 1, Stored(kPainting));
        // Quest 1 drops out of the list and quest 4 appears, as the second quest of its chain
        // (index 1).
        Assert.Equal(new[] { 2, 3, 4 }, VisibleQuestList.Instance.QuestList.ConvertAll(quest => quest.Id));
        Assert.True(QuestManager.Instance.IsQuestComplete(1));
        Assert.Equal(1, QuestManager.Instance.FindQuestChain(QuestManager.Instance.LoadQuestById(4)).IndexInChainQuest(QuestManager.Instance.LoadQuestById(4)));

        // The server refuses a quest whose tasks are not done, or not in progress.
        Assert.NotNull(QuestRules.Apply(_server.Player, _server.Content, new CompleteQuestChangeEventMessage(4) { ChangeEventMessage = { time = TimeUtils.Now } }, new List<string>()));
        Assert.NotNull(QuestRules.Apply(_server.Player, _server.Content, new QuestSeenChangeEventMessage(1), new List<string>()));
    }

    [Fact]
    public void J17_J18_AHarvestWhoseLastServingsFillTheLastTimedOrderCountsItTowardTheTask()
    {
        // The oven's cupcakes (4): two go to the party order, one to each timed order.
        ((AppCellMessage)ServerBoard.cells[7]).BaseCell.isConstructable = false;
        ((AppTimedOrdersetMessage)_server.Player["TimedOrderList"]).AppTimerComponentMessage.startTime = TimeUtils.Now;
        // The server must accept the order request. Slot 1's ticket is set to 6 fulfilled, and
        // cell 1 gets craft 1 started 11 seconds earlier, so tapping the oven harvests it.
        Assert.Null(ApiRequests.Answer(_server.Player, _server.Content, new TimedOrderRequestOrderMessage(), new List<string>()));
        ((Belsavel.OrderBoard.OrderSlotListMessage)_server.Player["OrderBoardSlotList"]).slots[1].ticketInfos[0].fulfilledCount = 6;
        ServerBoard.cells[1].BaseCell.craftId = 1;
        ServerBoard.cells[1].BaseCell.startTime = TimeUtils.Now - 11;
        StartScene();
        Assert.True(GameObject.Find("Oven_1").GetComponent<Belsavel.InputHandling.TappableObject>().Tap());
        // Frames are stepped until the server marks quest 1 complete from the harvest's servings.
        StepUntil(() => ServerQuests[1].completed);
        Assert.True(QuestManager.Instance.IsQuestComplete(1));
    }

    [Fact]
    public void J21_AnExpiredQuestShowsItsNotice_ClosingItTakesTheQuestOff()
    {
        // Quest 2 started 20 seconds ago, so it has expired by the time the scene loads.
        ServerQuests[2].startTime = TimeUtils.Now - 20;
        StartScene();
        // The server does not close a quest still running.
        Assert.NotNull(QuestRules.Apply(_server.Player, _server.Content, new CompleteExpiredQuestChangeEventMessage(1, false) { ChangeEventMessage = { time = TimeUtils.Now } }, new List<string>()));
        // Quest 1 is still running, so the server refused to close it.
        OpenQuestDialog();
        Press<QuestListItemView>("QuestListItemCell_1", cell => cell.OnItemTapped());
        StepUntil(() => GameObject.Find("QuestExpiredDialog") != null);
        Assert.Null(GameObject.Find("QuestDialog"));
        Assert.Equal(new[] { "Party Order Expired!", "The party started without the food." },
            new[] { Text("QuestExpiredDialog/Title"), Text("QuestExpiredDialog/Description") });

        // Closing the expired notice removes quest 2 from the server, and the next quest, "Garden
        // Day", moves into list cell 1.
        Press<QuestExpiredView>("QuestExpiredDialog", view => view.OnClosePressed());
        Assert.Null(GameObject.Find("QuestExpiredDialog"));
        Assert.False(ServerQuests.ContainsKey(2));
        OpenQuestDialog();
        Assert.Equal("Garden Day", Text("QuestListItemCell_1/Title"));
    }

    [Fact]
    public void J22_TheLastChanceIsBoughtForGems_TheConfirmClosesBoth()
    {
        StartScene();
        int pots = Stored(kFlowerPot);
        OpenQuestDialog();
        Press<QuestListItemView>("QuestListItemCell_2", cell => cell.OnItemTapped());
        StepUntil(() => GameObject.Find("QuestLastChanceDialog") != null);
        // Quest 3 offers a flower pot for 10 gems.
        Assert.Equal(new[] { "Flower Pot", "10" }, new[] { Text("QuestLastChanceDialog/RewardName"), Text("QuestLastChanceDialog/BuyButton/Cost") });

        Press<QuestLastChanceView>("QuestLastChanceDialog", view => view.OnBuyPressed());
        StepUntil(() => GameObject.Find("QuestLastChanceConfirmDialog") != null);
        Engine.Step(0.1f);
        Assert.Equal(new[] { "Flower Pot", "x1", "10" }, new[] { Text("QuestLastChanceConfirmDialog/Header"), Text("QuestLastChanceConfirmDialog/Purchased/Info"), Text("HUDView/GemButton/GemLabel") });
        // The purchase leaves 10 gems on the server, adds one pot to storage and removes quest 3.
        Assert.Equal(new[] { 10, pots + 1 }, new[] { ServerUser.Gems, Stored(kFlowerPot) });
        Assert.False(ServerQuests.ContainsKey(3));

        Press<QuestLastChanceConfirmView>("QuestLastChanceConfirmDialog", view => view.OnClosePressed());
        Assert.Null(GameObject.Find("QuestLastChanceConfirmDialog"));
        Assert.Null(GameObject.Find("QuestLastChanceDialog"));
    }

    [Fact]
    public void J22_ShortOfGemsNothingIsSpent_ClosingAsksFirstAndDropsTheQuest()
    {
        // 5 gems are fewer than the 10 the last chance costs.
        ServerUser.Gems = 5;
        StartScene();
        OpenQuestDialog();
        Press<QuestListItemView>("QuestListItemCell_2", cell => cell.OnItemTapped());
        StepUntil(() => GameObject.Find("QuestLastChanceDialog") != null);
        Press<QuestLastChanceView>("QuestLastChanceDialog", view => view.OnBuyPressed());
        StepUntil(() => GameObject.Find("NotEnoughCurrencyDialog") != null);
        Assert.Null(GameObject.Find("QuestLastChanceConfirmDialog"));
        // Nothing was spent, quest 3 is still present, and the server refused the sale directly as
        // well.
        Assert.Equal(5, ServerUser.Gems);
        Assert.True(ServerQuests.ContainsKey(3));
        // Nor does the server sell the last chance short of gems.
        Assert.NotNull(QuestRules.Apply(_server.Player, _server.Content, new CompleteExpiredQuestChangeEventMessage(3, true) { ChangeEventMessage = { time = TimeUtils.Now } }, new List<string>()));

        // Closing asks first: a cancel keeps the offer, a confirm drops the quest.
        Press<QuestLastChanceView>("QuestLastChanceDialog", view => view.OnClosePressed());
        // The first close only asks; canceling keeps the offer dialog open.
        StepUntil(() => GameObject.Find("QuestLastChanceConfirmDialog") != null);
        Press<QuestLastChanceConfirmView>("QuestLastChanceConfirmDialog", view => view.OnCancelPressed());
        Assert.NotNull(GameObject.Find("QuestLastChanceDialog"));
        Press<QuestLastChanceView>("QuestLastChanceDialog", view => view.OnClosePressed());
        StepUntil(() => GameObject.Find("QuestLastChanceConfirmDialog") != null);
        // On the second close, confirming drops quest 3 from the server without spending gems.
        Assert.Equal("Last chance!", Text("QuestLastChanceConfirmDialog/Header"));
        Press<QuestLastChanceConfirmView>("QuestLastChanceConfirmDialog", view => view.OnClosePressed());
        Assert.Null(GameObject.Find("QuestLastChanceDialog"));
        Assert.False(ServerQuests.ContainsKey(3));
        Assert.Equal(5, ServerUser.Gems);
    }

    [Fact]
    public void Part4_J20_TheGoButtonClosesTheDialogAndPerformsTheTasksAction_EachActionByItsCommand()
    {
        StartScene();
        OpenQuestDialog();
        // The Go button closes the dialog and runs the task's action, which shows a highlight
        // arrow.
        Press<QuestTaskItemView>("QuestTaskItemCell_0", cell => cell.OnGoTapped());
        Assert.Null(GameObject.Find("QuestDialog"));
        StepUntil(() => GameObject.Find("HighlightArrow") != null);

        // No expansion sign: nothing opens.
        QuestActionManager.Instance.PerformAction("highLightExpansionSign");
        // The scene has no expansion sign, so the command opens no shop slider.
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("ShopSlider"));
        // Each entry holds a command, the object it must bring up and the method that closes it;
        // null means there is nothing to close. SendMessage calls that method by name, and the
        // loop waits until the object is gone so the next command starts clean.
        foreach (var command in new[] { new[] { "highLightItem 5000003", "ShopSlider", "OnClosePressed" }, new[] { "highLightItemInMarket 5000002", "ShopSlider", "OnClosePressed" },
                                        new[] { "highLightItemCategorySubcategory 50", "HighlightArrow", null }, new[] { "highLightUpgradeStorage", "StorageDialog", "OnCloseTapped" },
                                        new[] { "appHighLightGrocerUpgradeQuestAction 7000002", "GrocerDialog", "OnCloseTapped" } })
        {
            QuestActionManager.Instance.PerformAction(command[0]);
            Engine.Step(0.5f);
            Assert.True(GameObject.Find(command[1]) != null, command[0]);
            if (command[2] != null)
            {
                GameObject.Find(command[1]).SendMessage(command[2]);
                StepUntil(() => GameObject.Find(command[1]) == null);
            }
        }
    }

    [Fact]
    public void Part4_J21_TheTutorialActions()
    {
        StartScene();
        var cooking = new TutorialActionShowCookingDialog();
        // Cooking dialog for cell 1 and craft 2, which finishes on its own after 0.5 seconds. Only
        // row 1 is enabled, and the step is not done until that time has passed.
        cooking.LoadFromMessage(new TutorialActionMessage { cellId = 1, craftInfo = new TutorialCraftInfoMessage { craftId = 2 }, autoAdvanceTime = 0.5f });
        cooking.OnActionStarted();
        StepUntil(() => cooking.IsFinishedLoading());
        Assert.False(cooking.IsExitConditionMet());
        Assert.True(GameObject.Find("CookingRowCell_0").transform.Find("disabledContainer").gameObject.activeSelf);
        Assert.False(GameObject.Find("CookingRowCell_1").transform.Find("disabledContainer").gameObject.activeSelf);
        StepUntil(() => cooking.IsExitConditionMet());

        // On a cell that can't cook, the step opens nothing and is done at once.
        var counter = new TutorialActionShowCookingDialog();
        // Cell 2 cannot cook, so the step loads and finishes at once.
        counter.LoadFromMessage(new TutorialActionMessage { cellId = 2, craftInfo = new TutorialCraftInfoMessage { craftId = 2 } });
        counter.OnActionStarted();
        Assert.True(counter.IsFinishedLoading() && counter.IsExitConditionMet());

        var fastSimulation = new TutorialActionDisableFastSimulation();
        fastSimulation.OnActionStarted();
        // The fast-simulation flag is static: it is set while the action runs and cleared when it
        // ends.
        Assert.True(FastSimulationManager.disabled);
        fastSimulation.OnActionEnded();
        Assert.False(FastSimulationManager.disabled);

        // The counter's four servings sell at once for their coins.
        int coins = ServerUser.Coins;
        new TutorialActionFertilizeCounters().OnActionStarted();
        Engine.Step(0.1f);
        // Four servings sold for 20 coins in all, 5 each; the counter is left empty, and server
        // and client agree on the balance.
        Assert.Equal(new[] { 0, coins + 20 }, new[] { ServerBoard.cells[2].BaseCell.servings, ServerUser.Coins });
        Assert.Equal(coins + 20, CurrencyManager.Instance.GetBalance(CurrencyType.Coins));

        var hud = new TutorialActionHideHUD();
        hud.OnActionStarted();
        // Hiding the HUD lasts only while the action runs.
        Assert.Equal(HUDStack.State.Hidden, HUDStack.Instance.CurrentState);
        hud.OnActionEnded();
        Assert.NotEqual(HUDStack.State.Hidden, HUDStack.Instance.CurrentState);
    }
}
