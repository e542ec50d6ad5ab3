/*
 * These tests press the HUD's coin, gem and value-pack buttons and check the currency dialogs they
 * open, the store's answers and the balances on both sides. AppStoreService's SetOffline and
 * SetNextPurchase decide how the store answers. Dispose brings the store back online and closes
 * any open currency dialog, then steps once so the close runs before the base cleanup. The start
 * gem balance is 20.
 */
using System;
using System.Linq;
using AppStore;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.UI;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CurrencyShopTests : ServerTest
{
    /// <summary>An open gem dialog would keep its handler in the static coin-animation event.</summary>
    public override void Dispose()
    {
        AppStoreService.SetOffline(false);
        foreach (NotEnoughCurrencyView dialog in UnityEngine.Object.FindObjectsOfType<NotEnoughCurrencyView>())
        {
            dialog.OnClosePressed();
        }
        Engine.Step(0.1f);
        base.Dispose();
    }

    private static string Text(Component root, string path)
    {
        // transform.Find searches by child path, and a missing child throws a
        // NullReferenceException here.
        return root.transform.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>
    /// Finds a scene object by name, waiting until it exists; it has nothing to do with board
    /// cells.
    /// </summary>
    private static Transform Cell(string name)
    {
        StepUntil(() => GameObject.Find(name) != null);
        return GameObject.Find(name).transform;
    }

    private static NotEnoughCurrencyView[] Dialogs()
    {
        return UnityEngine.Object.FindObjectsOfType<NotEnoughCurrencyView>();
    }

    [Fact]
    public void J10_CoinButtonListsCoinPackagesThatGemsBuy_TooFewGemsOpenTheGemShop()
    {
        HUDView hud = Start();
        int coins = ServerUser.Coins;
        hud.OnCoinButtonPressed();
        Transform cheap = Cell("NotEnoughCoinsCell_0");
        NotEnoughCurrencyView dialog = Dialogs().Single();
        Assert.Equal("Not enough coins", Text(dialog, "headerLabel"));
        // When opened from the HUD, the dialog asks for 0 more coins.
        Assert.Equal("You need 0 more coins.", Text(dialog, "requiredActionLabel"));
        Assert.Equal(new[] { "1000", "10" }, new[] { Text(cheap, "rewardLabel"), Text(cheap, "priceLabel") });
        Assert.Equal("40", Text(Cell("NotEnoughCoinsCell_1"), "priceLabel"));

        cheap.GetComponent<CurrencyShopItemView>().OnBuyPressed();
        // The 1000-coin package costs 10 gems: 20 − 10 leaves 10.
        StepUntil(() => Dialogs().Length == 0 && ServerUser.Gems == 10);
        Assert.Equal(coins + 1000, ServerUser.Coins);
        Assert.Equal((coins + 1000).ToString(), Text(hud, "CoinButton/CoinLabel"));
        Assert.Equal("10", Text(hud, "GemButton/GemLabel"));

        // 10 gems left: the 40-gem package spends and sends nothing and asks for the 30 missing.
        hud.OnCoinButtonPressed();
        Cell("NotEnoughCoinsCell_1").GetComponent<CurrencyShopItemView>().OnBuyPressed();
        Engine.Step(0.1f);
        Assert.Equal(10, ServerUser.Gems);
        Assert.Equal(10, CurrencyManager.Instance.GetBalance(CurrencyType.Gems));
        Assert.Equal(coins + 1000, ServerUser.Coins);
        Assert.Equal(new[] { "Not enough coins", "Not enough gems" }, Dialogs().Select(d => Text(d, "headerLabel")).OrderBy(t => t));
        // The 40-gem package with 10 gems held is 30 short, so a gem dialog opens on top of the
        // coin dialog.
        Assert.Contains(Dialogs(), d => Text(d, "requiredActionLabel") == "You need 30 more gems.");
    }

    [Fact]
    public void J11_GemButtonListsGemPackages_TheUnpaidStoreFailsThePurchase_OfflineShowsTheError()
    {
        HUDView hud = Start();
        hud.OnGemButtonPressed();
        Transform large = Cell("CurrencyShopGemCell_1");
        Transform small = Cell("CurrencyShopGemCell_0");
        Assert.Equal("Not enough gems", Text(Dialogs().Single(), "headerLabel"));
        Assert.Equal(new[] { "50", "$1.99" }, new[] { Text(small, "rewardLabel"), Text(small, "priceLabel") });
        // 150 gems for $4.99 against 50 for $1.99: 25 more than the first package's rate.
        Assert.Equal(new[] { "150", "+25", "$4.99" }, new[] { Text(large, "rewardLabel"), Text(large, "bonusLabel"), Text(large, "priceLabel") });

        small.GetComponent<CurrencyShopItemView>().OnBuyPressed();
        Engine.Step(0.1f);
        GameObject message = GameObject.Find("MessageDialog");
        Assert.Equal("Something went wrong", Text(message.transform, "titleLabel"));
        Assert.Contains("no store account", Text(message.transform, "messageLabel"));
        // The failed purchase leaves the gems at 20 and the shop dialog stays open.
        Assert.Equal(20, CurrencyManager.Instance.GetBalance(CurrencyType.Gems));
        Assert.Single(Dialogs());
        Dialogs()[0].OnClosePressed();
        StepUntil(() => Dialogs().Length == 0);

        // Offline: the error shows, a reload asks the store again.
        AppStoreService.SetOffline(true);
        hud.OnGemButtonPressed();
        StepUntil(() => Dialogs().Length == 1);
        Engine.Step(0.1f);
        NotEnoughCurrencyView dialog = Dialogs()[0];
        Assert.True(dialog.transform.Find("errorView").gameObject.activeSelf);
        dialog.ReloadItems();
        // A reload while still offline keeps the error view; the reload after going online hides
        // it and fills in the cells.
        Assert.True(dialog.transform.Find("errorView").gameObject.activeSelf);
        AppStoreService.SetOffline(false);
        dialog.ReloadItems();
        Engine.Step(0.1f);
        Assert.False(dialog.transform.Find("errorView").gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("CurrencyShopGemCell_1"));
    }

    [Fact]
    public void J12_APaidGemPackageIsConfirmedThenFliesToTheHUDWithInputOff()
    {
        HUDView hud = Start();
        bool completed = false;
        Action onComplete = () => completed = true;
        // The event is static, so the finally block removes the handler even when an assert fails.
        NotEnoughGemsViewController.OnPurchaseComplete += onComplete;
        try
        {
            hud.OnGemButtonPressed();
            Transform large = Cell("CurrencyShopGemCell_1");
            AppStoreService.SetNextPurchase(true);
            large.GetComponent<CurrencyShopItemView>().OnBuyPressed();
            var confirmation = Cell("CurrencyShopConfirmationDialog").GetComponent<CurrencyShopConfirmationView>();
            // The sprite loads a few steps after the dialog appears.
            StepUntil(() => confirmation.transform.Find("itemImage").GetComponent<UnityEngine.UI.Image>().sprite != null);
            Assert.Equal("gems_large", confirmation.transform.Find("itemImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.Equal("150", Text(confirmation, "amountLabel"));

            confirmation.OnClosePressed();
            Engine.Step(0.1f);
            // Once the confirmation closes, the HUD and the shop stay non-interactive until
            // OnPurchaseComplete fires.
            Assert.False(hud.GetComponent<CanvasGroup>().interactable);
            Assert.False(Dialogs()[0].GetComponent<CanvasGroup>().interactable);
            Assert.False(completed);
            StepUntil(() => completed);
            Assert.True(hud.GetComponent<CanvasGroup>().interactable);
            Assert.True(Dialogs()[0].GetComponent<CanvasGroup>().interactable);
            // The store's payment credits nothing here.
            Assert.Equal(20, ServerUser.Gems);
        }
        finally
        {
            NotEnoughGemsViewController.OnPurchaseComplete -= onComplete;
        }
    }

    [Fact]
    public void J13_TheValuePackButtonShowsWithItsTimerAndTheGemSale()
    {
        HUDView hud = Start();
        StepUntil(() => hud.transform.Find("ValuePackButton").gameObject.activeSelf);
        Assert.NotEqual("", Text(hud, "ValuePackButton/ValuePackTimer/ValuePackTimerLabel"));
        Assert.True(hud.transform.Find("GemButton/GemSale").gameObject.activeSelf);
    }

    [Fact]
    public void J13_WithTheStoreOfflineThereIsNoValuePack()
    {
        // The store is offline before Start, so the value pack can't be fetched at startup.
        AppStoreService.SetOffline(true);
        HUDView hud = Start();
        Engine.Step(0.5f);
        Assert.False(hud.transform.Find("ValuePackButton").gameObject.activeSelf);
        Assert.False(hud.transform.Find("GemButton/GemSale").gameObject.activeSelf);
        hud.OnValuePackButtonPressed();
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("ValuePackDialog"));
    }

    [Fact]
    public void J14_TheValuePackDialogShowsThePackAndTheStoresErrorOnBuy()
    {
        HUDView hud = Start();
        StepUntil(() => hud.transform.Find("ValuePackButton").gameObject.activeSelf);
        hud.OnValuePackButtonPressed();
        Transform dialog = Cell("ValuePackDialog");
        Engine.Step(0.1f);
        // 50% off $9.99 gives $4.99, which saves 5 USD.
        Assert.Equal(new[] { "50%", "$9.99", "$4.99", "Save USD5" },
            new[] { "discountPercentageLabel", "originalPriceLabel", "discountedPriceLabel", "savingAmountLabel" }.Select(label => Text(dialog, label)));
        Assert.Equal(new[] { "x1 Oven", "x2 Table", "x3 Flower Pot" },
            dialog.GetComponentsInChildren<ValuePackItemView>().Select(cell => Text(cell, "itemAmount") + " " + Text(cell, "itemName")));

        dialog.GetComponent<ValuePackView>().OnBuyButtonPressed();
        Engine.Step(0.1f);
        // Buying fails with the store's error, and the value pack dialog stays open.
        Assert.Contains("no store account", Text(GameObject.Find("MessageDialog").transform, "messageLabel"));
        Assert.NotNull(GameObject.Find("ValuePackDialog"));
    }
}
