using System;
using System.Linq;
using Belsavel.CameraTools;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.GameModes;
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
        StepUntil(() => GameObject.Find("ShopSlider") != null);
        return GameObject.Find("ShopSlider");
    }

    private static T[] Cells<T>(GameObject shop, string list) where T : Component
    {
        return shop.transform.Find(list).GetComponentsInChildren<T>().ToArray();
    }

    private static string[] ItemNames(GameObject shop)
    {
        return Cells<ShopItemView>(shop, "ItemCollectionView").Select(cell => cell.transform.Find("shopItemName").GetComponent<FontController>().text).ToArray();
    }

    [Fact]
    public void J1_ShopButtonOpensTheShopListingTheCategorysItems()
    {
        GameObject shop = OpenShop();

        Assert.Equal(new[] { "Featured", "Kitchen", "Dining", "Decor", "Floors", "Walls" },
            Cells<ShopCategoryItemView>(shop, "CategoryCollectionView").Select(cell => cell.transform.Find("categoryName").GetComponent<FontController>().text));
        Assert.Equal(new[] { "Fountain", "Espresso Machine" }, ItemNames(shop));
        Assert.True(GameMode.IsActive<BoardDesignMode>());
    }

    [Fact]
    public void J2_GroundAndWallItemsEnterTheirEditModesAndClosingTheShopGoesBack()
    {
        GameObject shop = OpenShop();
        LayerMask before = CameraController.GetLayerMask();
        ShopCategoryItemView[] categories = Cells<ShopCategoryItemView>(shop, "CategoryCollectionView");

        categories[4].OnCategoryChanged(true);
        Engine.Step(0.1f);
        Assert.Equal(new[] { "Wood Floor" }, ItemNames(shop));
        Cells<ShopItemView>(shop, "ItemCollectionView")[0].OnItemSelected(true);
        Assert.True(GameMode.IsActive<GroundEditMode>());
        Assert.Equal(LayerMask.GetMask("Ground"), (int)CameraController.GetLayerMask());
        Engine.Step(0.1f);
        Assert.True(shop.GetComponent<ShopView>().IsInEditState());

        // Another tab leaves the edit mode for the shop's own mode.
        categories[5].OnCategoryChanged(true);
        Engine.Step(0.1f);
        Assert.True(GameMode.IsActive<BoardDesignMode>());
        Assert.Equal((int)before, (int)CameraController.GetLayerMask());
        Assert.Equal(new[] { "Stone Wall" }, ItemNames(shop));
        Cells<ShopItemView>(shop, "ItemCollectionView")[0].OnItemSelected(true);
        Assert.True(GameMode.IsActive<WallEditMode>());
        Assert.Equal(LayerMask.GetMask("Walls"), (int)CameraController.GetLayerMask());

        shop.GetComponent<ShopView>().OnClosePressed();
        Engine.Step(0.1f);
        Assert.True(GameMode.IsActive<LocalBoardMode>());
        Assert.Equal((int)before, (int)CameraController.GetLayerMask());
        Assert.Null(GameObject.Find("ShopSlider"));
        Assert.Null(GameObject.Find("WallPreview_8600001"));
    }

    [Fact]
    public void J4_AnItemAtItsCapOpensTheLockedDialogInsteadOfPlacingIt()
    {
        GameObject shop = OpenShop();
        // The loaded game data outlives the test, so the table's cap is put back.
        var table = AppItemList.Instance.LoadById(4000001).CellBoardItem;
        int maxAllowed = table.maxAllowed;
        table.maxAllowed = 1;
        try
        {
            Cells<ShopCategoryItemView>(shop, "CategoryCollectionView")[2].OnCategoryChanged(true);
            Engine.Step(0.1f);
            Cells<ShopItemView>(shop, "ItemCollectionView").First(cell => cell.transform.Find("shopItemName").GetComponent<FontController>().text == "Table").OnItemSelected(true);
            Engine.Step(0.1f);

            GameObject dialog = GameObject.Find("ShopItemLockedDialog");
            Assert.Equal("Table", dialog.transform.Find("itemNameHeader").GetComponent<FontController>().text);
            Assert.True(GameMode.IsActive<BoardDesignMode>());
            dialog.GetComponent<ShopItemLockedView>().OnClosePressed();
            Engine.Step(0.1f);
            Assert.Null(GameObject.Find("ShopItemLockedDialog"));
        }
        finally
        {
            table.maxAllowed = maxAllowed;
        }
    }
}
