/*
 * These tests tap the oven to open its cooking dialog, press the dialog's buttons, and check the
 * results on the server, mostly through ServerOven (the server's copy of cell 1). Times are moved
 * into the past on the server and client copies to finish cooking and discoveries at once. The
 * last test calls the server's ChangeEventRules.Apply directly, without a scene. A null result
 * means the event was applied, and a non-null result means it was refused. Dispose resets the
 * HUDStack before the base cleanup so that dialogs from one test don't carry into the next.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.InputHandling;
using Belsavel.OrderBoard;
using Server;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CookingTests : ServerTest
{
    /// <summary>
    /// kFlour keys the server's stored-item counts, and kCupcake keys the ItemMastery dictionary.
    /// </summary>
    private const int kFlour = 8000001;
    private const int kCupcake = 9000001;

    /// <summary>
    /// The server board is read on every access, so the value reflects any change after a step.
    /// </summary>
    private BaseCellMessage ServerOven { get { return ServerBoard.cells[1].BaseCell; } }

    public override void Dispose()
    {
        HUDStack.Instance.Reset();
        base.Dispose();
    }

    private static CookingView TapOven()
    {
        // Tap returns false if the oven didn't handle the tap; the dialog then appears only after
        // some steps.
        Assert.True(GameObject.Find("Oven_1").GetComponent<TappableObject>().Tap());
        StepUntil(() => GameObject.Find("CookingDialog") != null);
        return GameObject.Find("CookingDialog").GetComponent<CookingView>();
    }

    private static CookingRowView Row(int index)
    {
        return GameObject.Find("CookingRowCell_" + index).GetComponent<CookingRowView>();
    }

    private static void CloseDialog()
    {
        // Hide starts the close; the wait keeps the next step from finding the old dialog.
        GameObject.Find("CookingDialog").GetComponent<Belsavel.UI.Dialog>().Hide();
        StepUntil(() => GameObject.Find("CookingDialog") == null);
    }

    [Fact]
    public void J12_J13_J28_TheOvensRecipesCookFromStorage_TheHarvestFillsTheOrderBoard_TheMasteryCounts()
    {
        ServerBoard.storedItems[kFlour] = 1;
        StartScene();
        CookingView view = TapOven();
        // Row 0 shows the recipe's name, quantity, cooking time and cost.
        Assert.Equal(new[] { "Cupcake", "4", "10s", "20" }, new[] { "nameLabel", "quantityLabel", "timeLabel", "costLabel" }.Select(label => Text("CookingRowCell_0/" + label)));
        Assert.Equal("Level 2", Text("CookingRowCell_2/lockedContainer/lockedLabel"));
        Assert.Equal("0/3", Text("CookingDialog/masteryProgressLabel"));

        Row(0).OnToggleValueChanged(true);
        view.OnCookButtonTapped();
        // Cooking takes the one flour from storage and raises the cupcake's mastery count to 1.
        StepUntil(() => ServerOven.craftId == 1);
        Assert.Null(GameObject.Find("CookingDialog"));
        Assert.Equal(0, ServerBoard.storedItems[kFlour]);
        Assert.Equal(1, ((IntToIntDictionaryMessage)_server.Player["ItemMastery"]).data[kCupcake]);

        // Cooking: a tap opens nothing; cooked: a tap harvests into the order board's second slot.
        GameObject.Find("Oven_1").GetComponent<TappableObject>().Tap();
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("CookingDialog"));
        // Both start times move back 11 seconds, which is more than the recipe's 10 s cooking
        // time, so the next tap harvests.
        ServerOven.startTime = GameObject.Find("Oven_1").GetComponent<Cell>().CellInfo.BaseCell.startTime -= 11;
        GameObject.Find("Oven_1").GetComponent<TappableObject>().Tap();
        StepUntil(() => ServerOven.craftId == 0);
        Assert.Equal(8, ((OrderSlotListMessage)_server.Player["OrderBoardSlotList"]).slots[1].ticketInfos[0].fulfilledCount);

        view = TapOven();
        Assert.Equal("1/3", Text("CookingDialog/masteryProgressLabel"));
        // With no flour left, the instant cook costs 1, and the plain cook button leaves the oven
        // empty.
        Assert.Equal("1", Text("CookingDialog/instantCookCostLabel"));
        view.OnCookButtonTapped();
        Engine.Step(0.1f);
        Assert.Equal(0, GameObject.Find("Oven_1").GetComponent<Cell>().CellInfo.BaseCell.craftId);
        view.OnMasteryInfoButtonTapped();
        StepUntil(() => GameObject.Find("MessageDialog") != null);
        Assert.Equal("3: 10% More servings\n10: 10% Faster cooking", Text("MessageDialog/messageLabel"));
    }

    [Fact]
    public void TheInstantCookBuysTheMissingPartsWithGems_ShortOfGemsItOffersGems()
    {
        ServerBoard.storedItems[kFlour] = 0;
        // With no flour and no gems, the instant cook can only offer gems and starts nothing.
        ServerUser.Gems = 0;
        StartScene();
        CookingView view = TapOven();
        view.OnInstantCookButtonTapped();
        StepUntil(() => GameObject.Find("NotEnoughCurrencyDialog") != null);
        Assert.Equal(0, ServerOven.craftId);

        ServerUser.Gems = 2;
        // The gems are set on both the server and the client, so the two balances agree before the
        // retry.
        Belsavel.Currency.CurrencyManager.Instance.AddCurrency(2, Belsavel.Currency.CurrencyType.Gems);
        view.OnInstantCookButtonTapped();
        StepUntil(() => ServerOven.craftId == 1);
        Assert.Equal(1, ServerUser.Gems);
        // The instant cook spends 1 gem (2 to 1) to buy the missing flour, and the storage count
        // stays 0.
        Assert.Equal(0, ServerBoard.storedItems[kFlour]);
    }

    [Fact]
    public void AMissingPartIsFetchedAtTheGrocerThatSellsIt()
    {
        ServerBoard.storedItems[kFlour] = 0;
        // This makes the grocer count as built before the scene loads, so its dialog can open.
        ServerBoard.cells[8].BaseCell.isConstructable = false;
        StartScene();
        TapOven().OnGetIngredientButtonTapped();
        StepUntil(() => GameObject.Find("GrocerDialog") != null && GameObject.Find("CookingDialog") == null);
        Assert.Equal("Grocer", Text("GrocerDialog/nameLabel"));
    }

    [Fact]
    public void J14_LearningPaysTheDiscovery_ItsEndShowsTheRecipe()
    {
        StartScene();
        CookingView view = TapOven();
        Row(1).OnToggleValueChanged(true);
        Engine.Step(0.1f);
        Assert.Equal("50", Text("CookingDialog/learnCostText"));
        view.OnLearnButtonTapped();
        // The second tap is charged nothing: 500 − 50 = 450.
        view.OnLearnButtonTapped();
        StepUntil(() => ServerUser.discoveries.ContainsKey(2));
        Assert.Equal(450, ServerUser.Coins);
        Assert.Equal("Discovering...", Text("CookingRowCell_1/lockedContainer/lockedLabel"));
        CloseDialog();

        // Setting the discovery time on both copies to one second ago ends the discovery, which
        // opens the recipe-learned dialog.
        ServerUser.discoveries[2] = AppUserInfo.Instance.Data.discoveries[2] = TimeUtils.Now - 1;
        StepUntil(() => GameObject.Find("CookingRecipeLearnedDialog") != null);
        // One more step lets the dialog fill in its labels.
        Engine.Step(0.1f);
        Assert.Equal(new[] { "Pie", "4 servings" }, new[] { "recipeNameText", "servingAmountText" }.Select(label => Text("CookingRecipeLearnedDialog/" + label)));
        GameObject.Find("CookingRecipeLearnedDialog").GetComponent<CookingRecipeLearnedView>().OnClosePressed();
        StepUntil(() => GameObject.Find("CookingRecipeLearnedDialog") == null);
        Assert.Equal(450, ServerUser.Coins);
    }

    [Fact]
    public void TheOpenDialogShowsTheRecipeOnceLearned()
    {
        StartScene();
        CookingView view = TapOven();
        Row(1).OnToggleValueChanged(true);
        view.OnLearnButtonTapped();
        StepUntil(() => ServerUser.discoveries.ContainsKey(2));
        // Only the client copy is changed here; the open dialog must update its row anyway.
        AppUserInfo.Instance.Data.discoveries[2] = TimeUtils.Now - 1;
        StepUntil(() => GameObject.Find("CookingRecipeLearnedDialog") != null);
        // The row's locked label is no longer found once the recipe is learned.
        Assert.Null(Text("CookingRowCell_1/lockedContainer/lockedLabel"));
    }

    private string Apply(IChangeEvent changeEvent)
    {
        // Gets a fresh list on each call, so no message from one call carries over into the next.
        return ChangeEventRules.Apply(_server.Player, _server.Content, (ProtobufMessage)changeEvent, new List<string>());
    }

    [Fact]
    public void TheServerRefusesCookingItCantAllow()
    {
        // The server refuses craft 2, which isn't learned yet, craft 3, a cooking start on cell 2,
        // and a harvest on an oven that is cooking nothing.
        Assert.NotNull(Apply(new StartCookingCraftChangeEventMessage { cellId = 1, craftId = 2 }));
        Assert.NotNull(Apply(new StartCookingCraftChangeEventMessage { cellId = 1, craftId = 3 }));
        Assert.NotNull(Apply(new StartCookingCraftChangeEventMessage { cellId = 2, craftId = 1 }));
        Assert.NotNull(Apply(new HarvestCookingCraftWithOrderBoardChangeEventMessage { cellId = 1 }));
        var start = new StartCookingCraftChangeEventMessage { cellId = 1, craftId = 1 };
        start.ChangeEventMessage.time = TimeUtils.Now;
        Assert.Null(Apply(start));
        // The same start sent again is refused, because the oven is already cooking.
        Assert.NotNull(Apply(start));
        var harvest = new HarvestCookingCraftWithOrderBoardChangeEventMessage { cellId = 1 };
        harvest.ChangeEventMessage.time = TimeUtils.Now;
        // A harvest at the same moment as the start is refused, because the cooking isn't done.
        Assert.NotNull(Apply(harvest));

        // Cooked, with the order board full and both counters holding food: nowhere to put it.
        harvest.ChangeEventMessage.time = TimeUtils.Now + 10;
        ServerBoard.cells[13].BaseCell.servings = 1;
        ((OrderSlotListMessage)_server.Player["OrderBoardSlotList"]).slots[1].ticketInfos[0].fulfilledCount = 8;
        Assert.NotNull(Apply(harvest));
        ServerBoard.cells[13].BaseCell.servings = 0;
        // Once counter 13 is emptied, the harvest is applied, and that counter takes craft 1 with
        // 4 servings.
        Assert.Null(Apply(harvest));
        Assert.Equal(new[] { 1, 4 }, new[] { ServerBoard.cells[13].BaseCell.craftId, ServerBoard.cells[13].BaseCell.servings });

        ServerUser.Coins = 40;
        Assert.NotNull(Apply(new StartDiscoveryChangeEventMessage { craftId = 2 }));
        // Discovery is refused at 40 coins, which is below the 50-coin cost, and for craft 1,
        // which is already known.
        Assert.NotNull(Apply(new StartDiscoveryChangeEventMessage { craftId = 1 }));
    }
}
