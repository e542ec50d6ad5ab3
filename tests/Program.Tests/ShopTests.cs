/*
 * Tests the shop flow on a started scene, checking the views, the game mode, the camera mask and
 * the server's copy of the board and the player. A test opens the shop through the HUD, switches
 * category tabs and picks items by their labels. Picking an item spawns a "_New" cell with a move
 * view, and buying or cancelling is then checked against both the client balance and ServerUser
 * and ServerBoard. UI is found by GameObject name and fixed child paths. The engine is stepped
 * after most UI calls so that later changes show before the asserts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.CameraTools;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Currency;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.UI;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ShopTests : ServerTest
{
    /// <summary>An open shop would keep its listeners in the static board events.</summary>
    public override void Dispose()
    {
        GameObject shop = GameObject.Find("ShopSlider");
        if (shop != null)
        {
            shop.GetComponent<ShopView>().OnClosePressed();
        }
        base.Dispose();
    }

    /// <summary>The start scene, then the shop button on the HUD.</summary>
    private static GameObject OpenShop()
    {
        StartScene();
        GameObject.Find("HUDView").GetComponent<HUDView>().OnShopButtonPressed();
        // The shop does not exist when the button call returns, so the engine is stepped until it
        // appears.
        StepUntil(() => GameObject.Find("ShopSlider") != null);
        return GameObject.Find("ShopSlider");
    }

    private static T[] Cells<T>(GameObject shop, string list) where T : Component
    {
        // The list is a child of the shop, found by name. GetComponentsInChildren leaves inactive
        // cells out and returns cells in hierarchy order, so an index counts only active cells, in
        // that order.
        return shop.transform.Find(list).GetComponentsInChildren<T>().ToArray();
    }

    private static string[] ItemNames(GameObject shop)
    {
        // The labels come out in the same order as Cells, so an index into this array is also an
        // index into the item cells.
        return Cells<ShopItemView>(shop, "ItemCollectionView").Select(cell => cell.transform.Find("shopItemName").GetComponent<FontController>().text).ToArray();
    }

    private static int Coins
    {
        // This is the client-side balance; the tests compare it with ServerUser.Coins, which is
        // the server's copy.
        get { return CurrencyManager.Instance.GetBalance(CurrencyType.Coins); }
    }

    /// <summary>Picks the named item of the category: its preview shows the buy panel.</summary>
    private static ItemMoveView PickItem(GameObject shop, int category, string name)
    {
        // The category is a tab index in the order asserted in J1, for example 2 for Dining and 3
        // for Decor.
        Cells<ShopCategoryItemView>(shop, "CategoryCollectionView")[category].OnCategoryChanged(true);
        Engine.Step(0.1f);
        // If the name is not listed, IndexOf returns -1 and the array index throws, so a misspelt
        // item fails here.
        Cells<ShopItemView>(shop, "ItemCollectionView")[Array.IndexOf(ItemNames(shop), name)].OnItemSelected(true);
        Engine.Step(0.1f);
        // A newly picked item brings up the move view, not the edit view that a placed cell opens.
        Assert.Null(GameObject.Find("ItemEditView"));
        return GameObject.Find("ItemMoveView").GetComponent<ItemMoveView>();
    }

    [Fact]
    public void J1_ShopButtonOpensTheShopListingTheCategorysItems()
    {
        GameObject shop = OpenShop();

        Assert.Equal(new[] { "Featured", "Kitchen", "Dining", "Decor", "Floors", "Walls" },
            Cells<ShopCategoryItemView>(shop, "CategoryCollectionView").Select(cell => cell.transform.Find("categoryName").GetComponent<FontController>().text));
        // These are the items of the first tab, which is shown when the shop opens.
        Assert.Equal(new[] { "Fountain", "Espresso Machine" }, ItemNames(shop));
        // Opening the shop also switches the game mode.
        Assert.True(GameMode.IsActive<BoardDesignMode>());
    }

    [Fact]
    public void ALockedItemInStorageAtItsCapSortsWithTheOtherCappedItems()
    {
        // Before the scene starts, the server board gets a placed cell and a stored copy of the
        // same item, so the shop loads with both.
        ServerBoard.cells[15] = new AppCellMessage { BaseCell = new BaseCellMessage { cellId = 15, itemId = 2000002, x = 7, y = 5 } };
        ServerBoard.storedItems[2000002] = 1;
        GameObject shop = OpenShop();
        Cells<ShopCategoryItemView>(shop, "CategoryCollectionView")[1].OnCategoryChanged(true);
        Engine.Step(0.1f);
        // Tab 1 is Kitchen; the item with these copies is expected last in its list.
        Assert.Equal("Espresso Machine", ItemNames(shop).Last());
    }

    [Fact]
    public void J2_GroundAndWallItemsEnterTheirEditModesAndClosingTheShopGoesBack()
    {
        GameObject shop = OpenShop();
        // The mask is saved so that leaving each edit mode can be checked for restoring it.
        LayerMask before = CameraController.GetLayerMask();
        ShopCategoryItemView[] categories = Cells<ShopCategoryItemView>(shop, "CategoryCollectionView");

        categories[4].OnCategoryChanged(true);
        Engine.Step(0.1f);
        Assert.Equal(new[] { "Wood Floor" }, ItemNames(shop));
        Cells<ShopItemView>(shop, "ItemCollectionView")[0].OnItemSelected(true);
        // The mode and the camera mask change inside the selection call itself, before any step;
        // the shop's edit state is checked only after a step.
        Assert.True(GameMode.IsActive<GroundEditMode>());
        Assert.Equal(LayerMask.GetMask("Ground"), (int)CameraController.GetLayerMask());
        Engine.Step(0.1f);
        Assert.True(shop.GetComponent<ShopView>().IsInEditState());

        // Another tab leaves the edit mode for the shop's own mode.
        categories[5].OnCategoryChanged(true);
        Engine.Step(0.1f);
        Assert.True(GameMode.IsActive<BoardDesignMode>());
        // Going back to the shop's mode also restores the saved mask.
        Assert.Equal((int)before, (int)CameraController.GetLayerMask());
        Assert.Equal(new[] { "Stone Wall" }, ItemNames(shop));
        Cells<ShopItemView>(shop, "ItemCollectionView")[0].OnItemSelected(true);
        Assert.True(GameMode.IsActive<WallEditMode>());
        Assert.Equal(LayerMask.GetMask("Walls"), (int)CameraController.GetLayerMask());

        shop.GetComponent<ShopView>().OnClosePressed();
        Engine.Step(0.1f);
        // Closing the shop goes to LocalBoardMode, not to the mode that was active before the shop
        // opened.
        Assert.True(GameMode.IsActive<LocalBoardMode>());
        Assert.Equal((int)before, (int)CameraController.GetLayerMask());
        Assert.Null(GameObject.Find("ShopSlider"));
        // The wall preview created by picking Stone Wall is removed along with the shop.
        Assert.Null(GameObject.Find("WallPreview_8600001"));
    }

    [Fact]
    public void J4_AnItemAtItsCapOpensTheLockedDialogInsteadOfPlacingIt()
    {
        GameObject shop = OpenShop();
        // The loaded game data outlives the test, so the table's cap is put back.
        var table = AppItemList.Instance.LoadById(4000001).CellBoardItem;
        int maxAllowed = table.maxAllowed;
        // With a cap of 1, the one Table already on the board puts it at its cap.
        table.maxAllowed = 1;
        try
        {
            Cells<ShopCategoryItemView>(shop, "CategoryCollectionView")[2].OnCategoryChanged(true);
            Engine.Step(0.1f);
            // The item is selected directly, because PickItem would expect the move view that this
            // case must not show.
            Cells<ShopItemView>(shop, "ItemCollectionView").First(cell => cell.transform.Find("shopItemName").GetComponent<FontController>().text == "Table").OnItemSelected(true);
            Engine.Step(0.1f);

            GameObject dialog = GameObject.Find("ShopItemLockedDialog");
            Assert.Equal("Table", dialog.transform.Find("itemNameHeader").GetComponent<FontController>().text);
            // The locked dialog keeps the shop's mode, so no edit mode has started.
            Assert.True(GameMode.IsActive<BoardDesignMode>());
            dialog.GetComponent<ShopItemLockedView>().OnClosePressed();
            Engine.Step(0.1f);
            Assert.Null(GameObject.Find("ShopItemLockedDialog"));
        }
        finally
        {
            // Runs even when an assert fails, so later tests see the original cap.
            table.maxAllowed = maxAllowed;
        }
    }

    [Fact]
    public void J3_J7_APickedItemIsBoughtAtItsPriceAndBecomesACellToEdit()
    {
        GameObject shop = OpenShop();
        ItemMoveView view = PickItem(shop, 2, "Chair");
        AppCell chair = GameObject.Find("Chair_New").GetComponent<AppCell>();
        // The new cell exists in the scene but is not placed until it is bought.
        Assert.False(chair.IsPlacedInWorld());

        // One rotation before buying is what gives the orientation of 1 checked below.
        view.RotateTapped();
        view.BuyTapped();
        Engine.Step(0.1f);

        // On buying, the cell is renamed with the id the server assigned, here 15, and registered
        // under it.
        Assert.Equal("Chair_15", chair.name);
        Assert.Same(chair, CellRegistry.Instance.GetCellById(15));
        BaseCellMessage cell = ServerBoard.cells[15].BaseCell;
        Assert.Equal(new[] { 4100001, 2, 0, 1 }, new[] { cell.itemId, cell.x, cell.y, cell.orientation });
        // The balance starts at 500, as the cancel test shows, so the chair cost 20; the server
        // and the client agree.
        Assert.Equal(480, ServerUser.Coins);
        Assert.Equal(480, Coins);
        Assert.Null(GameObject.Find("ItemMoveView"));
        // Once placed, a tap on the cell opens the edit view instead of the move view.
        chair.GetComponent<TappableObject>().Tap();
        Assert.NotNull(GameObject.Find("ItemEditView"));
    }

    [Fact]
    public void CancellingAPickedItemRemovesItAndBuysNothing()
    {
        GameObject shop = OpenShop();
        int cells = ServerBoard.cells.Count;

        PickItem(shop, 2, "Chair").CancelTapped();
        Engine.Step(0.1f);

        Assert.Null(GameObject.Find("Chair_New"));
        Assert.Null(GameObject.Find("ItemMoveView"));
        // Cancelling sends nothing, so the server's cell count is unchanged.
        Assert.Equal(cells, ServerBoard.cells.Count);
        Assert.Equal(500, Coins);
    }

    [Fact]
    public void AStoredItemIsPlacedFromStorageWithoutPaying()
    {
        GameObject shop = OpenShop();
        ItemMoveView view = PickItem(shop, 3, "Flower Pot");
        // In the Decor tab, cell 0 carries the stored-count label that the purchase is expected to
        // use up.
        Transform stored = Cells<ShopItemView>(shop, "ItemCollectionView")[0].transform.Find("storageContainer");
        Assert.Equal("1 stored", stored.Find("storageQtyLabel").GetComponent<FontController>().text);

        view.BuyTapped();
        Engine.Step(0.1f);

        // Using the last stored copy hides the label on the cell.
        Assert.False(stored.gameObject.activeSelf);
        Assert.Equal(5000001, ServerBoard.cells[15].BaseCell.itemId);
        Assert.Equal(0, ServerBoard.storedItems[5000001]);
        Assert.Equal(500, ServerUser.Coins);
        // No purchase text floats up, since nothing was paid.
        Assert.Null(GameObject.Find("FloatingTextPurchased"));
    }

    [Fact]
    public void ABoughtWallDecorationHangsOnAFreeWallSpotAndTheWallFeatureTellsTheShop()
    {
        GameObject shop = OpenShop();
        var added = new List<IEditableItem>();
        Action<IEditableItem> onAdded = item => added.Add(item);
        // The event is static and outlives the test, so the handler is removed in finally.
        BoardWallFeature.OnWallDecoAddedToBoard += onAdded;
        try
        {
            ItemMoveView view = PickItem(shop, 3, "Painting");
            var painting = GameObject.Find("Painting_New").GetComponent<WallDecoBlock>();
            view.BuyTapped();
            Engine.Step(0.1f);

            // The event fires once, with the painting's AppCell as the added item.
            Assert.Equal(new IEditableItem[] { painting.GetComponent<AppCell>() }, added);
        }
        finally
        {
            BoardWallFeature.OnWallDecoAddedToBoard -= onAdded;
        }
        BaseCellMessage cell = ServerBoard.cells[15].BaseCell;
        Assert.Equal(new[] { 5100001, 0, -1 }, new[] { cell.itemId, cell.x, cell.y });
        // 500 less 460 puts the painting's price at 40 coins.
        Assert.Equal(460, ServerUser.Coins);
    }

    [Theory]
    [InlineData(3, "Statue", "You need 300 more coins.")]
    [InlineData(0, "Fountain", "You need 3 more gems.")]
    public void AnItemThePlayerCantPayOffersTheMissingCurrencyAndBuysNothing(int category, string item, string offer)
    {
        // Level and gems are set before the scene loads, so the client starts with them.
        ServerUser.Level = 2;
        ServerUser.Gems = 2;
        GameObject shop = OpenShop();
        int cells = ServerBoard.cells.Count;

        PickItem(shop, category, item).BuyTapped();
        Engine.Step(0.1f);

        // The offer states the shortfall: 300 more coins with 500 held makes the Statue cost 800;
        // 3 more gems with 2 held makes the Fountain cost 5.
        Assert.Equal(offer, GameObject.Find("NotEnoughCurrencyDialog").transform.Find("requiredActionLabel").GetComponent<FontController>().text);
        // The move view stays open after the refusal, and nothing is spent on either currency or
        // the board.
        Assert.NotNull(GameObject.Find("ItemMoveView"));
        Assert.Equal(2, CurrencyManager.Instance.GetBalance(CurrencyType.Gems));
        Assert.Equal(500, Coins);
        Assert.Equal(cells, ServerBoard.cells.Count);
    }

    [Fact]
    public void ATapInTheShopPicksABuildingToEditAndOnlyATapInPlayFinishesIt()
    {
        GameObject shop = OpenShop();
        TappableObject oven = GameObject.Find("Oven_9").GetComponent<TappableObject>();
        // The test waits until the oven shows its CTA child, that is, until it has something to
        // finish.
        StepUntil(() => oven.transform.Find("CTA") != null);
        TextWriter original = Console.Out;
        var log = new StringWriter();
        // Console output is captured and put back in finally, so a failing tap cannot leave the
        // output redirected.
        Console.SetOut(log);
        try
        {
            oven.Tap();
            Engine.Step(0.1f);
        }
        finally
        {
            Console.SetOut(original);
        }
        // With the shop open, a tap only picks the oven for editing: nothing is logged as
        // completed and the server still marks it as needing a tap.
        Assert.DoesNotContain("building_complete", log.ToString());
        Assert.NotNull(GameObject.Find("ItemEditView"));
        Assert.True(((AppCellMessage)ServerBoard.cells[9]).needsTap);

        shop.GetComponent<ShopView>().OnClosePressed();
        Engine.Step(0.1f);
        oven.Tap();
        Engine.Step(0.1f);
        // After the shop closes, the same tap finishes the building and clears the flag on the
        // server.
        Assert.False(((AppCellMessage)ServerBoard.cells[9]).needsTap);
    }
}
