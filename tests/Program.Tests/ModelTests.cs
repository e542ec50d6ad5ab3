/*
 * Tests the game-context models that data feeds fill: currency, user info, item lists and app
 * strings, plus a round-trip check over every content file. Each test resets the engine, registers
 * the model it needs with GameContextController, pushes data through GameContextFeed.Feed under a
 * key, and reads it back through the model. Handlers added to static events are removed in finally
 * blocks, so they stop firing once their test ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Items;
using Xunit;

[Collection("Engine")]
public class ModelTests
{
    public ModelTests()
    {
        UnityEngine.Engine.Reset();
    }


    /// <summary>
    /// Leaves CellBoardItem null when onBoard is false, to test lists that hold only board items.
    /// </summary>
    private static AppItemMessage Item(int itemId, int category, bool onBoard = true)
    {
        return new AppItemMessage
        {
            BaseItem = new BaseItemMessage { itemId = itemId, name = "item" + itemId },
            CellBoardItem = onBoard ? new CellBoardItemMessage { itemId = itemId, category = category } : null
        };
    }

    [Fact]
    public void CurrencyManagerRefusesToSpendMoreThanTheBalanceAndRaisesItsEvent()
    {
        CurrencyManager.Instance.InitGameContextModel(GameContextController.Instance);
        GameContextFeed.Feed("UserInfo", new AppUserInfoMessage { Coins = 100, Gems = 5 });
        var changes = new List<Tuple<CurrencyType, int>>();
        Action<CurrencyType, int> handler = (type, balance) => changes.Add(Tuple.Create(type, balance));
        CurrencyManager.OnCurrencyChanged += handler;
        try
        {
            CurrencyManager currency = CurrencyManager.Instance;
            // Gems, Favor, Hard and Gem all act on the 5-gem balance here, and Cash and Money on
            // the 100 coins. 6 gems are refused, 6 − 5 = 1 is missing, spending 5 leaves 0 so 1
            // cannot be afforded, and 100 + 20 = 120 covers 120.
            Assert.False(currency.SpendCurrency(6, CurrencyType.Gems));
            Assert.Equal(1, currency.CurrencyMissing(6, CurrencyType.Favor));
            Assert.True(currency.SpendCurrency(5, CurrencyType.Hard));
            Assert.False(currency.CheckIfUserCanAfford(1, CurrencyType.Gem));
            currency.AddCurrency(20, CurrencyType.Cash);
            Assert.Equal(0, currency.CurrencyMissing(120, CurrencyType.Money));

            // Only two events are raised, each with the new balance: spending 5 takes gems to 0,
            // and adding 20 takes coins to 120. The refused spend and the checks raise none.
            Assert.Equal(new[] { Tuple.Create(CurrencyType.Gems, 0), Tuple.Create(CurrencyType.Coins, 120) }, changes);
            Assert.Equal(120, CurrencyManager.Instance.Data.Coins);
        }
        finally
        {
            CurrencyManager.OnCurrencyChanged -= handler;
        }
    }

    [Fact]
    public void UserInfoReadsTheGamesUserDataAndAnnouncesALevelUp()
    {
        GameContextController gc = GameContextController.Instance;
        GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.InitGameContextModel(gc, "UserInfo", CacheDataType.User);
        var changes = new List<UserInfo.UserInfoKeyType>();
        var levels = new List<int>();
        Action<UserInfo.UserInfoKeyType> onChanged = changes.Add;
        Action<int> onLevel = levels.Add;
        UserInfo.OnUserInfoChanged += onChanged;
        UserLevelManager.OnUserLevelChanged += onLevel;
        try
        {
            GameContextFeed.Feed("UserInfo", new AppUserInfoMessage { Level = 1, Experience = 10, UnlockedItems = { "42" } });
            // Only Level is reported changed, once, and the level event carries 2, so the first
            // feed set the data without announcing it. The unlocked "42" is gone because the
            // second message lacks it.
            GameContextFeed.Feed("UserInfo", new AppUserInfoMessage { Level = 2, Experience = 10 });

            Assert.Equal(2, GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level);
            Assert.Equal(10, UserInfo.Instance.Experience);
            Assert.False(UserInfo.Instance.HasUnlockedItem("42"));
            // Both models share one data object, so the generic UserInfo reads the app's user
            // data.
            Assert.Same(AppUserInfo.Instance.Data, UserInfo.Instance.Data);
            Assert.Equal(new[] { UserInfo.UserInfoKeyType.Level }, changes);
            Assert.Equal(new[] { 2 }, levels);
        }
        finally
        {
            UserInfo.OnUserInfoChanged -= onChanged;
            UserLevelManager.OnUserLevelChanged -= onLevel;
        }
    }

    [Fact]
    public void ItemListsFindItemsByIdAndCategory()
    {
        GameContextController gc = GameContextController.Instance;
        // Both lists are registered under "Items", so the single feed below fills both.
        GameContextModel<ItemDictionaryMessage, CellBoardItemList>.Instance.InitGameContextModel(gc, "Items", CacheDataType.SDV);
        GameContextModel<ItemDictionaryMessage, ItemList>.Instance.InitGameContextModel(gc, "Items", CacheDataType.SDV);
        var items = new ItemDictionaryMessage();
        items.data[1] = Item(1, 20);
        items.data[2] = Item(2, 30);
        items.data[3] = Item(3, 20, onBoard: false);
        items.data[4] = Item(4, 50);
        GameContextFeed.Feed("Items", items);

        // Item 3 is in category 20 but has no CellBoardItem, and category 30 is not asked for, so
        // only items 1 and 4 are found.
        List<ICellBoardItemMessage> found = CellBoardItemList.Instance.GetItemsForCategory(new[] { 20, 50 });
        Assert.Equal(new[] { 1, 4 }, found.Select(item => item.CellBoardItem.itemId));
        Assert.Equal("item3", ItemList.Instance.LoadById(3).BaseItem.name);
        // An unknown id gives null rather than throwing.
        Assert.Null(ItemList.Instance.LoadById(99));
        Assert.IsType<AppItemMessage>(CellBoardItemList.Instance.LoadById(2));
    }

    [Fact]
    public void AppStringsFillsThePlaceholdersAndShowsAMissingKey()
    {
        AppStrings.Instance.InitGameContextModel(GameContextController.Instance, "AppStrings", CacheDataType.System, true);
        var strings = new AppStringsMessage();
        strings.data["LN:COOKING:ITEM"] = "Your {0} is ready!";
        GameContextFeed.Feed("AppStrings", strings);

        // {0} is filled with "Cupcake" from the key's string. The summary text has no entry in the
        // feed, so its key shows as it is.
        var notification = new AppScheduleLocalNotification(1, 0, 60, 7, "LN:COOKING:ITEM", "Cupcake");
        Assert.Equal("Your Cupcake is ready!", notification.NotificationMessage);
        Assert.Equal("LN:COOKING:SUMMARY", notification.SummaryText);
    }

    [Fact]
    public void EveryContentFileReadsAsItsMessageAndCrossesTheWire()
    {
        // Files come from Resources/Content under the test's base directory; the NotEmpty assert
        // keeps the loop from passing with no files.
        string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Content");
        string[] files = Directory.GetFiles(folder, "*.json");
        Assert.NotEmpty(files);
        foreach (string file in files)
        {
            ProtobufMessage message = Server.ContentReader.ReadMessage(File.ReadAllText(file));
            // A new instance of the same type is filled from the bytes and serialized again; equal
            // bytes show that the round trip loses nothing.
            var copy = (ProtobufMessage)Activator.CreateInstance(message.GetType());
            copy.Deserialize(message.Serialize());
            Assert.Equal(message.Serialize(), copy.Serialize());
        }
        // Every entry of Items.json must read as an AppItemMessage.
        var items = (ItemDictionaryMessage)Server.ContentReader.ReadMessage(File.ReadAllText(Path.Combine(folder, "Items.json")));
        Assert.All(items.data.Values, item => Assert.IsType<AppItemMessage>(item));
    }
}
