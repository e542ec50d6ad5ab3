/*
 * Lifts board items into edit mode and exercises the edit view's rotate, confirm, cancel, store
 * and sell actions, plus finishing a building by tapping it, checking both the scene and the
 * server's board. StartGame creates the sprite codex, sets the currency converter, checks the
 * board and loads the game data. Lift holds a finger on an item and steps frames in real time
 * until edit mode is active. CloseShop closes the shop that the lift opens, so the board is back
 * in play. Dispose closes a shop and leaves edit mode if a test left them, so their listeners in
 * static places do not outlast the test.
 */
using System.Diagnostics;
using System.Threading;
using Belsavel.CellBoard;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Items;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ItemEditTests : ServerTest
{
    /// <summary>An item left in edit mode would keep its listener in the static Messenger, and an open shop its listeners in the static board events.</summary>
    public override void Dispose()
    {
        if (GameObject.Find("ShopSlider") != null)
        {
            CloseShop();
        }
        if (GameMode.IsActive<EditableItemEditMode>())
        {
            Singleton<GameModeManager>.Instance.DisableCurrentGameMode();
        }
        base.Dispose();
    }

    /// <summary>The start scene's sprite codex and board, then the game data: the board is built and in play.</summary>
    private static void StartGame()
    {
        // Unity names an instantiated copy with "(Clone)" appended, so the name is set back to the
        // prefab's.
        Object.Instantiate(Resources.Load("PackedSpriteCodex")).name = "PackedSpriteCodex";
        CurrencyConverterFactory.SetCurrencyConverter(new AppCurrencyConverter());
        Assert.NotNull(BoardManager.Instance);
        LoadGameData();
        Engine.Step(0.1f);
    }

    private static AppCell CellNamed(string name)
    {
        return GameObject.Find(name).GetComponent<AppCell>();
    }

    /// <summary>Holds a finger on the item, running frames in real time, until edit mode starts or 3 s pass.</summary>
    private static ItemEditView Lift(string name)
    {
        Assert.True(CellNamed(name).GetComponent<TappableObject>().TapAndHold());
        var clock = Stopwatch.StartNew();
        // Frame time and wall time advance together, since the hold is timed. The 3 s cap makes a
        // hold that never starts edit mode return null instead of looping forever.
        while (!GameMode.IsActive<EditableItemEditMode>() && clock.ElapsedMilliseconds < 3000)
        {
            Engine.Step(0.02f);
            Thread.Sleep(20);
        }
        GameObject view = GameObject.Find("ItemEditView");
        return view == null ? null : view.GetComponent<ItemEditView>();
    }

    /// <summary>The lift opens the shop, which stays open after the edit; closing it puts the board back in play.</summary>
    private static void CloseShop()
    {
        GameObject.Find("ShopSlider").GetComponent<ShopView>().OnClosePressed();
        Engine.Step(0.1f);
    }

    [Fact]
    public void J8_HoldingAnItemLiftsItIntoEditMode()
    {
        StartGame();
        Assert.True(GameMode.IsActive<LocalBoardMode>());

        ItemEditView view = Lift("Oven_1");

        Assert.True(GameMode.IsActive<EditableItemEditMode>());
        Assert.NotNull(view);
        Assert.NotNull(CellNamed("Oven_1").GetComponent<CellLiftEffect>());
    }

    [Fact]
    public void ATapEndingBeforeTheHoldTimeCancelsTheLift()
    {
        StartGame();
        TappableObject oven = CellNamed("Oven_1").GetComponent<TappableObject>();

        oven.TapAndHold();
        Engine.Step(0.1f);
        // Releasing the finger straight after the hold began, then waiting well past that, must
        // leave the board in play with no edit view.
        oven.Tap();
        Thread.Sleep(800);
        Engine.Step(0.1f);

        Assert.True(GameMode.IsActive<LocalBoardMode>());
        Assert.Null(GameObject.Find("ItemEditView"));
    }

    [Fact]
    public void J9_J5_RotateAndConfirmTurnTheItemOnTheServer()
    {
        StartGame();
        ItemEditView view = Lift("Oven_1");

        // One rotation step confirmed gives orientation 1 on the server and 90 degrees about y in
        // the scene.
        view.RotateTapped();
        view.ConfirmTapped();
        Engine.Step(0.1f);
        CloseShop();

        Assert.Equal(1, ServerBoard.cells[1].BaseCell.orientation);
        Assert.Equal(90f, CellNamed("Oven_1").transform.eulerAngles.y, 3);
        Assert.True(GameMode.IsActive<LocalBoardMode>());
        Assert.Null(CellNamed("Oven_1").GetComponent<CellLiftEffect>());
        Assert.Null(GameObject.Find("ItemEditView"));
    }

    [Fact]
    public void J5_CancelPutsTheItemBackAndStorePutsItInStorage()
    {
        StartGame();
        AppCell pot = CellNamed("FlowerPot_5");
        ItemEditView view = Lift("FlowerPot_5");
        // The pot is dragged from (4,0,4) to (6,0,6); Cancel must restore both the scene position
        // and the server's x.
        pot.transform.position = new Vector3(6f, 0f, 6f);
        view.CancelTapped();
        Engine.Step(0.1f);
        CloseShop();
        Assert.Equal(new Vector3(4f, 0f, 4f), pot.transform.position);
        Assert.Equal(4, ServerBoard.cells[5].BaseCell.x);

        Lift("FlowerPot_5").StoreTapped();
        Engine.Step(0.1f);

        // Storing removes cell 5 from the board and adds one to the stored count, which ends at 2.
        Assert.False(ServerBoard.cells.ContainsKey(5));
        Assert.Equal(2, ServerBoard.storedItems[5000001]);
        Assert.True(BoardStorageManager.Instance.HasItem(5000001));
    }

    [Fact]
    public void J6_SellingAsksFirstAndConfirmingCreditsThePrice()
    {
        StartGame();
        int coins = ServerUser.Coins;
        ItemEditView view = Lift("Table_3");

        view.SellTapped();
        // Closing the confirmation without confirming keeps the table on the board.
        GameObject.Find("ConfirmSellDialog").GetComponent<ConfirmSellView>().OnClosePressed();
        Engine.Step(0.1f);
        Assert.NotNull(CellRegistry.Instance.GetCellById(3));

        view.SellTapped();
        Engine.Step(0.1f);
        var dialog = GameObject.Find("ConfirmSellDialog").GetComponent<ConfirmSellView>();
        // The sell price shown is 5 coins, and after confirming both the server and the client
        // balance rise by 5.
        Assert.Equal("5", dialog.transform.Find("SellAmountText").GetComponent<Belsavel.UI.FontController>().text);
        dialog.OnConfirmPressed();
        Engine.Step(0.1f);
        CloseShop();

        Assert.Null(CellRegistry.Instance.GetCellById(3));
        Assert.Equal(coins + 5, ServerUser.Coins);
        Assert.Equal(coins + 5, CurrencyManager.Instance.GetBalance(CurrencyType.Coins));
        Assert.True(GameMode.IsActive<LocalBoardMode>());
    }

    [Fact]
    public void J11_ABuildingReadyToFinishIsFinishedBySelectingIt()
    {
        ((AppCellMessage)ServerBoard.cells[1]).needsTap = true;
        StartGame();
        AppCell oven = CellNamed("Oven_1");
        Engine.Step(0.1f);
        Assert.False(oven.IsFullyBuilt());
        // A cell with needsTap shows its CTA child before it is fully built.
        Assert.True(oven.transform.Find("CTA").gameObject.activeSelf);

        Assert.True(oven.GetComponent<TappableObject>().Tap());
        Engine.Step(0.1f);

        Assert.True(oven.IsFullyBuilt());
        Assert.False(((AppCellMessage)ServerBoard.cells[1]).needsTap);
        Assert.Null(oven.transform.Find("CTA"));
        // The tap is used to finish the building, not to select it; the CTA is gone afterwards.
        Assert.False(SelectionManager.Instance.IsSelected(oven.gameObject));
    }

    [Fact]
    public void ABuildingStillBeingBuiltIgnoresTheFinishingTap()
    {
        var cell = (AppCellMessage)ServerBoard.cells[1];
        cell.needsTap = true;
        cell.BaseCell.startTime = Belsavel.Core.TimeUtils.Now + 60;
        StartGame();
        AppCell oven = CellNamed("Oven_1");

        // The finish request is ignored while the start time is still ahead: needsTap stays on
        // both sides and no CTA is shown.
        oven.GetComponent<AppCellBuildingBehaviour>().TapToFinishBuilding();
        Engine.Step(0.1f);

        Assert.True(oven.NeedsTap);
        Assert.True(((AppCellMessage)ServerBoard.cells[1]).needsTap);
        Assert.Null(oven.transform.Find("CTA"));
    }
}
