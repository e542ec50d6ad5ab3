/*
 * These tests check that the client board stays in step with the test server's board data in
 * ServerBoard. Each test starts a board, performs one client action (store, sell, move, buy, serve
 * or build), then steps the engine once so the queued change event is sent and the server's answer
 * is applied before the asserts run. The constructor subscribes to BoardManager's static
 * initial-cells event and Dispose unsubscribes, so _initialCells only ever holds the cells of the
 * current test's board. The "Engine" collection stops xUnit from running these tests in parallel
 * with other tests that share the engine's static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Core.Initialization;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BoardTests : ServerTest
{
    /// <summary>
    /// Stays null until a board raises OnInitialCellsAddedToBoard, so it is only meaningful after
    /// StartGame has run.
    /// </summary>
    private List<Cell> _initialCells;

    public BoardTests()
    {
        // The event is static, so the subscription outlives this instance unless Dispose removes
        // it; otherwise a later test's board would also write into this disposed object.
        BoardManager.OnInitialCellsAddedToBoard += HandleInitialCells;
    }

    public override void Dispose()
    {
        // This has to run before base.Dispose, which tears down the engine that raises the event.
        BoardManager.OnInitialCellsAddedToBoard -= HandleInitialCells;
        base.Dispose();
    }

    private void HandleInitialCells(List<Cell> cells)
    {
        _initialCells = cells;
    }

    /// <summary>The start scene's board, then the game data loads on the first frame.</summary>
    private static void StartGame()
    {
        // Without the single step, no cell objects exist yet and every CellNamed lookup would
        // fail.
        new GameObject("Board").AddComponent<BoardManager>();
        LoadGameData();
        Engine.Step(0.1f);
    }

    private static AppCell CellNamed(string name)
    {
        // GameObject.Find returns null for an unknown name, so a missing cell fails here with a
        // NullReferenceException. Cells are named by kind and id, for example "Chair_4" for cell
        // id 4.
        return GameObject.Find(name).GetComponent<AppCell>();
    }

    [Fact]
    public void TheBoardAppearsAtTheStart()
    {
        StartGame();

        Assert.Equal(ServerBoard.cells.Count, _initialCells.Count);
        string[] names = { "Oven_1", "Pantry_10", "FruitStand_11", "DryGoods_12", "Counter_13", "Door_14", "Counter_2", "Table_3", "Chair_4", "FlowerPot_5", "OrderBoard_6", "TimedOrderBoard_7", "Grocer_8", "Oven_9" };
        // The sort key is the id as a string, so the order is textual: "1", "10" through "14",
        // then "2" through "9". That is why Pantry_10 follows Oven_1.
        Assert.Equal(names, _initialCells.Select(cell => cell.name).OrderBy(name => name.Split('_')[1]));
        AppCell chair = CellNamed("Chair_4");
        // The server's x,y square becomes the world x,z position: the chair on square 3,2 stands
        // at (3, 0, 2).
        Assert.Equal(new Vector3(3f, 0f, 2f), chair.transform.position);
        Assert.NotNull(chair.item.LoadedItem);
        // The registry hands back the same component that is in the scene, and an id with no cell
        // gives null rather than throwing.
        Assert.Same(chair, CellRegistry.Instance.GetCellById(4));
        Assert.Null(CellRegistry.Instance.GetCellById(99));
    }

    [Fact]
    public void BuildingStatesFollowTheTimeAndTheTap()
    {
        StartGame();
        AppCell grocer = CellNamed("Grocer_8");
        Assert.True(grocer.IsUnderConstruction());

        // What the grocer's repair does once its parts are in.
        ChangeEventController.Instance.AddChangeEvent(new BuildConstructableChangeEventMessage(8));
        grocer.CellInfo.BaseCell.SetIsConstructable(false);
        grocer.SetupStartTime();
        Assert.True(grocer.IsBeingBuilt());
        Engine.Step(0.1f);

        // After the step, the server's stored count of item 7100001 has dropped to 0.
        Assert.Equal(0, ServerBoard.storedItems[7100001]);
        Assert.True(grocer.NeedsTap);
        Assert.False(grocer.IsFullyBuilt());

        // The building time passes, then the player taps.
        grocer.CellInfo.BaseCell.startTime = ServerBoard.cells[8].BaseCell.startTime = TimeUtils.Now - 1;
        Assert.False(grocer.IsBeingBuilt());
        ChangeEventController.Instance.AddChangeEvent(new Belsavel.Core.ChangeEvents.TapOnConstructedCellChangeEventMessage(8, 7000001));
        Engine.Step(0.1f);
        Assert.True(grocer.IsFullyBuilt());
    }

    [Fact]
    public void StoringAnItemReachesTheServer()
    {
        StartGame();
        AppCell pot = CellNamed("FlowerPot_5");
        var removed = new List<Cell>();
        // The lambda is kept in a variable so that the very same delegate instance can be
        // unsubscribed afterwards.
        Action<Cell> onRemoved = cell => removed.Add(cell);
        BoardManager.OnCellRemovedFromBoard += onRemoved;

        // The order board can't be stored, while the flower pot can.
        Assert.False(CellNamed("OrderBoard_6").CanStoreEditableItem());
        Assert.True(pot.StoreEditableItem());
        Engine.Step(0.1f);
        BoardManager.OnCellRemovedFromBoard -= onRemoved;

        Assert.Equal(new Cell[] { pot }, removed);
        // Unity's overloaded == is true for a destroyed object even though the C# reference is not
        // null, which Assert.Null would see.
        Assert.True(pot == null);
        Assert.True(BoardStorageManager.Instance.HasItem(5000001));
        Assert.False(ServerBoard.cells.ContainsKey(5));
        // After the pot is stored, the server's storage holds 2 of item 5000001 and cell 5 is gone
        // from the server board.
        Assert.Equal(2, ServerBoard.storedItems[5000001]);
    }

    [Fact]
    public void SellingPaysTheSellingPriceAndForgetsTheCell()
    {
        StartGame();
        // The coin count is read from the server player before the sale, so the assert checks the
        // server's change and not the client's.
        int coins = ((AppUserInfoMessage)_server.Player["UserInfo"]).Coins;

        CellNamed("Table_3").SellEditableItem();
        Engine.Step(0.1f);

        Assert.Null(CellRegistry.Instance.GetCellById(3));
        // The sale adds 5 coins both on the server and in the client's CurrencyManager.
        Assert.Equal(coins + 5, ((AppUserInfoMessage)_server.Player["UserInfo"]).Coins);
        Assert.Equal(coins + 5, CurrencyManager.Instance.GetBalance(CurrencyType.Coins));
    }

    [Fact]
    public void AMoveIsKeptOnAFreeSquareAndUndoneWhenTheServerRefusesIt()
    {
        StartGame();
        AppCell chair = CellNamed("Chair_4");

        // A position of (0.2, 0, 0.1) is an invalid placement, so CommitPosition refuses it and
        // nothing is sent.
        chair.transform.position = new Vector3(0.2f, 0f, 0.1f);
        Assert.False(chair.IsItemPlacementValid());
        Assert.False(chair.CommitPosition());

        chair.transform.position = new Vector3(4.2f, 0f, 2.9f);
        chair.RotateEditableItem();
        // The commit snaps the position to the grid: (4.2, 0, 2.9) becomes square 4,3. With the
        // rotation, the server stores x 4, y 3 and orientation 2.
        Assert.True(chair.CommitPosition());
        Assert.Equal(new Vector3(4f, 0f, 3f), chair.transform.position);
        Engine.Step(0.1f);
        Assert.Equal(new[] { 4, 3, 2 }, new[] { ServerBoard.cells[4].BaseCell.x, ServerBoard.cells[4].BaseCell.y, ServerBoard.cells[4].BaseCell.orientation });

        // The oven has moved on the server only: the server refuses the chair's move onto its square
        // and the board follows the server's data.
        ServerBoard.cells[1].BaseCell.x = 6;
        var moves = new List<Vector3>();
        // Records the target position of every transform change, so the assert can check the order
        // in which the chair moved.
        chair.CellTransformDidChange += (cell, from, to) => moves.Add(to.position);
        chair.transform.position = new Vector3(6f, 0f, 0f);
        Assert.True(chair.CommitPosition());
        Engine.Step(0.1f);

        Assert.Equal(new Vector3(4f, 0f, 3f), chair.transform.position);
        Assert.Equal(new Vector3(6f, 0f, 0f), CellNamed("Oven_1").transform.position);
        // The chair first moves to (6, 0, 0); after the server refuses the move, the board snaps
        // it back to its last accepted square (4, 0, 3).
        Assert.Equal(new[] { new Vector3(6f, 0f, 0f), new Vector3(4f, 0f, 3f) }, moves);
    }

    [Fact]
    public void ACounterServesItsFoodAndATableNeedsAChairNextToIt()
    {
        // These are set on the server before StartGame, so the board the client loads already
        // shows craft 1 with 4 servings on the counter.
        ServerBoard.cells[2].BaseCell.craftId = 1;
        ServerBoard.cells[2].BaseCell.servings = 4;
        StartGame();
        var counter = CellNamed("Counter_2").GetComponent<CounterCellBehaviour>();

        // Two servings bring in 10 coins, which is 5 coins a serving.
        Assert.Equal(10, counter.IncomeFromServingQuantity(2));
        // Serving 5 of the 4 servings is refused. Serving 3 leaves 1, and both the server and
        // TotalOrderQuantity show that 1.
        Assert.False(counter.ServeFood(5));
        Assert.True(counter.ServeFood(3));
        Engine.Step(0.1f);
        Assert.Equal(1, ServerBoard.cells[2].BaseCell.servings);
        Assert.Equal(1, counter.TotalOrderQuantity);

        Assert.True(CellNamed("Table_3").GetComponent<TableCellBehaviour>().HasChair);
        // Selling the chair makes HasChair false on the table.
        CellNamed("Chair_4").SellEditableItem();
        Engine.Step(0.1f);
        Assert.False(CellNamed("Table_3").GetComponent<TableCellBehaviour>().HasChair);
    }

    /// <summary>The preview of the item that the shop makes.</summary>
    private static Cell Preview(int itemId)
    {
        Cell preview = null;
        // The preview is only set if the factory calls the callback before returning; if it
        // doesn't, this returns null.
        BoardCellFactory.Instance.CreateOffBoardCell(itemId, 0, cell => preview = cell);
        return preview;
    }

    [Fact]
    public void ABuyTheServerRefusesIsUndoneAndOneTheBalanceCantPayChangesNothing()
    {
        StartGame();
        // The server alone has a cell on the chair preview's square, 2,0.
        ServerBoard.cells[20] = new AppCellMessage { BaseCell = new BaseCellMessage { cellId = 20, itemId = 5000001, x = 2, y = 0 } };
        Cell chair = Preview(4100001);
        // The client charges 20 coins at once (500 to 480), before the server has answered.
        Assert.True(chair.AddItem());
        Assert.Equal(480, CurrencyManager.Instance.GetBalance(CurrencyType.Coins));
        Engine.Step(0.1f);
        // Once the server refuses, the preview is destroyed, the 20 coins come back, and the board
        // shows the server's cell 20.
        Assert.True(chair == null);
        Assert.Equal(500, CurrencyManager.Instance.GetBalance(CurrencyType.Coins));
        Assert.Equal("FlowerPot_20", CellRegistry.Instance.GetCellById(20).name);

        // Now the server alone has no flower pot in storage.
        ServerBoard.storedItems[5000001] = 0;
        Cell pot = Preview(5000001);
        // The client still believes a pot is in storage, so it places the pot as cell 21 on x 3;
        // the server's answer then removes it and clears the client's storage entry.
        Assert.True(pot.AddItem());
        Assert.Equal(new[] { 21, 3 }, new[] { (int)pot.CellId, pot.CellInfo.BaseCell.x });
        Engine.Step(0.1f);
        Assert.True(pot == null);
        Assert.False(BoardStorageManager.Instance.HasItem(5000001));
        Assert.Equal(500, ServerUser.Coins);

        Cell statue = Preview(5000003);
        // The statue is refused on the client itself, so no coins move and nothing is sent. The
        // server keeps 15 cells: the 14 initial cells plus cell 20.
        Assert.False(statue.AddItem());
        Assert.False(statue.IsPlacedInWorld());
        Assert.Equal(500, CurrencyManager.Instance.GetBalance(CurrencyType.Coins));
        Assert.Equal(15, ServerBoard.cells.Count);
    }
}
