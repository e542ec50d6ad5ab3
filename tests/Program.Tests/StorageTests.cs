/*
 * Tests the pantry's storage dialog on a started scene, and the server rules behind it. The dialog
 * is opened through a tap on the pantry. Its buying, upgrading, tooltip and discarding steps are
 * checked in both the views and the server's board and player. The item ids name the upgraded
 * pantry and the stored items the tests check. The last test calls the server's change-event rules
 * directly, bypassing the views, to check refusals and that they change nothing.
 */
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.InputHandling;
using Belsavel.UI;
using Server;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StorageTests : ServerTest
{
    private const ulong kPantryCellId = 10;
    private const int kPantry2 = 6200002;
    private const int kBrick = 7100001;
    private const int kPlank = 7100002;
    private const int kFlour = 8000001;

    /// <summary>The views left open leave their HUD states; a scene load clears them.</summary>
    public override void Dispose()
    {
        // Resets the HUD stack before base disposal, so views left open do not leave their states
        // behind.
        HUDStack.Instance.Reset();
        base.Dispose();
    }

    /// <summary>The scene in play, then a tap on the pantry through the game's input path.</summary>
    private static StorageView OpenPantry()
    {
        StartScene();
        // Tap returns true when the tap is handled.
        Assert.True(GameObject.Find("Pantry_10").GetComponent<TappableObject>().Tap());
        StepUntil(() => GameObject.Find("StorageDialog") != null);
        return View<StorageView>("StorageDialog");
    }

    private static bool Shown(string path)
    {
        GameObject found = GameObject.Find(path);
        // A path that is missing or inactive counts as not shown.
        return found != null && found.activeInHierarchy;
    }

    [Fact]
    public void J15_J19_ThePantryListsItsPartsAndIngredients_BuyAllThenUpgradeGrowsIt()
    {
        StorageView storage = OpenPantry();
        // The pantry holds 40 of its capacity of 50.
        Assert.Equal("40/50", Text("StorageDialog/Title"));
        // Bricks (unlimited storage) come before flour (pantry); the stored flower pot is neither.
        Assert.Equal(new[] { "2", "40" }, new[] { Text("StorageItemCell_0/Amount"), Text("StorageItemCell_1/Amount") });
        Assert.Null(GameObject.Find("StorageItemCell_2"));
        // The cost of the missing parts is 4 gems, and neither of the 2 planks needed is stored
        // yet.
        Assert.Equal("4", Text("StorageDialog/BuyAllButton/Cost"));
        Assert.Equal("0/2", Text("StorageDialog/PartsInfo/Parts/PartsNeededItemCell(Clone)/Normal/Quantity"));

        storage.OnBuyAllTapped();
        Engine.Step(0.1f);
        // Gems fall from 20 to 16 and the two planks are now stored, so the upgrade replaces the
        // buy-all button.
        Assert.Equal(new[] { 16, 2 }, new[] { ServerUser.Gems, ServerBoard.storedItems[kPlank] });
        Assert.True(Shown("StorageDialog/UpgradeButton"));
        Assert.False(Shown("StorageDialog/BuyAllButton"));

        storage.OnUpgradeStorageTapped();
        Engine.Step(0.1f);
        Assert.Equal(kPantry2, ServerBoard.cells[kPantryCellId].BaseCell.itemId);
        // The upgrade costs 100 coins and uses up both planks.
        Assert.Equal(new[] { 400, 0 }, new[] { ServerUser.Coins, ServerBoard.storedItems[kPlank] });
        Assert.Equal("40/75", Text("StorageDialog/Title"));
        // The dialog plays its increase animation, now with a capacity of 75.
        Assert.True(View<Animator>("StorageDialog").GetCurrentAnimatorStateInfo(0).IsName("StorageIncrease"));
        // With no further upgrade, the max marker replaces the upgrade button.
        Assert.True(Shown("StorageDialog/UpgradeMax"));
        Assert.False(Shown("StorageDialog/UpgradeButton"));
        // Below the discard threshold now: no delete buttons.
        Assert.False(Shown("StorageItemCell_1/DeleteButton"));
    }

    [Fact]
    public void J15_FewGemsOfferGems_AndWithPartsMissingNothingIsBoughtOrUpgraded()
    {
        ServerUser.Gems = 2;
        StorageView storage = OpenPantry();

        // With the planks missing, the upgrade tap does nothing; with 2 gems, buy-all opens the
        // currency offer.
        storage.OnUpgradeStorageTapped();
        storage.OnBuyAllTapped();
        StepUntil(() => GameObject.Find("NotEnoughCurrencyDialog") != null);
        // Neither tap charged gems, stored planks, upgraded the pantry or spent coins.
        Assert.Equal(2, ServerUser.Gems);
        Assert.False(ServerBoard.storedItems.ContainsKey(kPlank));
        Assert.Equal(6200001, ServerBoard.cells[kPantryCellId].BaseCell.itemId);
        Assert.Equal(500, ServerUser.Coins);
    }

    [Fact]
    public void J16_ATappedItemShowsWhereMoreComesFrom_ASecondTapReplacesIt()
    {
        OpenPantry();
        View<StorageCollectionItemView>("StorageItemCell_1").OnItemTapped();
        StepUntil(() => GameObject.Find("StorageItemInfoView") != null);
        GameObject first = GameObject.Find("StorageItemInfoView");
        Assert.Equal("Grocer", Text("StorageItemInfoView/Name"));
        // The tooltip for flour names its source, and its Info child stays hidden.
        Assert.False(Shown("StorageItemInfoView/Info"));

        View<StorageCollectionItemView>("StorageItemCell_0").OnItemTapped();
        Engine.Step(0.1f);
        // Unity's == is used, since a destroyed object only compares equal to null that way.
        Assert.True(first == null);
        // The second tap leaves exactly one tooltip in the scene.
        Assert.Single(Object.FindObjectsOfType<ItemToolTipView>());
    }

    [Fact]
    public void J17_UnlimitedItemsAreNotThrownAway_FlourIs_ThenNoDeleteButtonIsLeft()
    {
        OpenPantry();
        Assert.True(Shown("StorageItemCell_0/DeleteButton"));
        View<StorageCollectionItemView>("StorageItemCell_0").OnDeleteTapped();
        StepUntil(() => GameObject.Find("StorageConfirmDiscardDialog") != null);
        View<StorageDiscardView>("StorageConfirmDiscardDialog").OnDiscardTapped();
        Engine.Step(0.1f);
        // Discarding bricks is refused: the dialog stays open and the count is unchanged.
        Assert.NotNull(GameObject.Find("StorageConfirmDiscardDialog"));
        Assert.Equal(2, ServerBoard.storedItems[kBrick]);
        View<StorageDiscardView>("StorageConfirmDiscardDialog").OnClosedTapped();
        Engine.Step(0.1f);

        View<StorageCollectionItemView>("StorageItemCell_1").OnDeleteTapped();
        StepUntil(() => GameObject.Find("StorageConfirmDiscardDialog") != null);
        // The dialog offers all 40 flour.
        Assert.Equal(new[] { "Flour", "40" }, new[] { Text("StorageConfirmDiscardDialog/Name"), Text("StorageConfirmDiscardDialog/Amount") });
        View<StorageDiscardView>("StorageConfirmDiscardDialog").OnDiscardTapped();
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("StorageConfirmDiscardDialog"));
        // Discarding the flour empties it, frees the title count and removes its cell.
        Assert.Equal(0, ServerBoard.storedItems[kFlour]);
        Assert.Equal("0/50", Text("StorageDialog/Title"));
        Assert.Null(GameObject.Find("StorageItemCell_1"));
        // The brick cell now has no delete button either.
        Assert.False(Shown("StorageItemCell_0/DeleteButton"));
    }

    [Fact]
    public void J18_TheStorageFullSliderGoesToTheDefaultStorage()
    {
        StartScene();
        int dismissed = 0;
        // The callback counts dismissals so the test can check that it is called once.
        StorageFullViewController.Present(new StorageFullViewController(() => dismissed++), ViewPresentation.Immediate);
        StepUntil(() => Shown("StorageFullSlider"));

        View<StorageFullView>("StorageFullSlider").OnUpgradeTapped();
        StepUntil(() => GameObject.Find("StorageDialog") != null);
        Assert.False(Shown("StorageFullSlider"));
        Assert.Equal(1, dismissed);
        // The upgrade tap hides the slider, calls the callback and opens the pantry's storage,
        // which still shows 40/50.
        Assert.Equal("40/50", Text("StorageDialog/Title"));
    }

    [Fact]
    public void TheServerRefusesDiscardsBeyondTheStoreAndUpgradesOutsideTheChain()
    {
        System.Func<IChangeEvent, string> apply = changeEvent =>
            ChangeEventRules.Apply(_server.Player, _server.Content, (ProtobufMessage)changeEvent, new List<string>());

        // Only 40 flour is stored, so 41 is refused, as is a negative amount.
        Assert.StartsWith("can't discard 41", apply(new DiscardIngredientChangeEventMessage(kFlour, 41)));
        Assert.StartsWith("can't discard -1", apply(new DiscardIngredientChangeEventMessage(kFlour, -1)));
        Assert.Equal("cell 10 does not upgrade into item 6200003", apply(new UpgradeCellChangeEventMessage(kPantryCellId, 6200003)));
        // Item 6200002 upgrades only from the pantry's chain, and cell 1 is not the pantry.
        Assert.Equal("cell 1 does not upgrade into item 6200002", apply(new UpgradeCellChangeEventMessage(1, kPantry2)));
        Assert.Equal("needs 2 of item 7100002 in storage", apply(new UpgradeCellChangeEventMessage(kPantryCellId, kPantry2)));
        ServerBoard.storedItems[kPlank] = 2;
        ServerUser.Coins = 99;
        // With planks stored, 99 coins still fall short of the 100 the upgrade costs.
        Assert.StartsWith("costs 100 Coins", apply(new UpgradeCellChangeEventMessage(kPantryCellId, kPantry2)));
        // None of the refused events changed the stored items or the pantry.
        Assert.Equal(new[] { 40, 2, 6200001 }, new[] { ServerBoard.storedItems[kFlour], ServerBoard.storedItems[kPlank], ServerBoard.cells[kPantryCellId].BaseCell.itemId });

        // Discarding exactly the 40 stored succeeds and returns null.
        Assert.Null(apply(new DiscardIngredientChangeEventMessage(kFlour, 40)));
        Assert.Equal(0, ServerBoard.storedItems[kFlour]);
    }
}
