/*
 * Runs the client's game-data layer against the test server in _server and compares the server's
 * player data with the client's models. Each test loads or changes data, queues change events or
 * API requests, and then steps the engine so the queued work reaches the server. The tests cover
 * loading the context, spending currency and having the server refuse a spend, wrapping change
 * events, keeping queue order, resending after the server could not be reached, reloading only
 * some keys, and API replies that arrive on a later frame. ServerCell reads a cell straight from
 * the server's board, so a test can set it up or check it without going through the client.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.Initialization;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using Belsavel.OrderBoard.ChangeEvents;
using Belsavel.Social;
using UnityEngine;
using Xunit;

/// <summary>
/// Being in the Engine collection makes xUnit run these tests one at a time with the other Engine
/// suites, since they all share the same singletons.
/// </summary>
[Collection("Engine")]
public class GameDataTests : ServerTest
{
    private BaseCellMessage ServerCell(ulong cellId)
    {
        return ((BoardMessage)_server.Player["Board"]).cells[cellId].BaseCell;
    }

    /// <summary>
    /// Records the last request that succeeded and ignores errors, so Succeeded stays null until a
    /// successful reply is handled.
    /// </summary>
    private class Observer : IAPIRequestObserver
    {
        public IAPIRequest Succeeded;

        public void OnAPIRequestSuccess(IAPIRequest request, ResponseMessage response)
        {
            Succeeded = request;
        }

        public void OnAPIRequestError(IAPIRequest request, ResponseMessage response)
        {
        }
    }

    [Fact]
    public void J2_LoadTheGameData()
    {
        LoadGameData();

        Assert.Equal(ServerUser.Level, UserInfo.Instance.Level);
        Assert.Equal("Program", GameContextModel<AppConstantsMessage, AppConstants>.Instance.NotificationHeader);
        Assert.Equal("Oven", AppItemList.Instance.LoadById(2000001).BaseItem.name);
        // Both sides must hold the same set of cell ids, so no cell is lost or added on load.
        Assert.Equal(((BoardMessage)_server.Player["Board"]).cells.Keys, GameContextModel<BoardMessage, SharedBoard>.Instance.Data.cells.Keys);
        // Two models over the Board key with different data types share one data object instead of
        // each parsing its own copy.
        Assert.Same(GameContextModel<BoardMessage, SharedBoard>.Instance.Data, GameContextModel<BoardMessage, AppBoard>.Instance.Data);
    }

    [Fact]
    public void J7_SpendAndEarnCurrency()
    {
        LoadGameData();
        // A start time one minute ahead leaves cell 1 still building, so the fertilize event has
        // time to remove; afterwards its start time must be at or before now.
        ServerCell(1).startTime = TimeUtils.Now + 60;
        int gems = ServerUser.Gems;
        int coins = ServerUser.Coins;

        // The spend changes the client balance at once, but the server balance only changes when
        // Engine.Step sends the queued events.
        Assert.True(CurrencyManager.Instance.SpendCurrency(2, CurrencyType.Gems));
        ChangeEventController.Instance.AddChangeEvent(new FertilizeBuildingChangeEventMessage(1, 2));
        ChangeEventController.Instance.AddChangeEvent(new BuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.COIN_UPSELL, 0) { coins = 40 });
        Engine.Step(0.1f);

        Assert.Equal(gems - 2, ServerUser.Gems);
        Assert.Equal(coins + 40, ServerUser.Coins);
        Assert.True(ServerCell(1).startTime <= TimeUtils.Now);
        // CurrencyMissing gives 0 when the client balance covers the amount, which shows the
        // client also holds coins + 40.
        Assert.Equal(0, CurrencyManager.Instance.CurrencyMissing(coins + 40, CurrencyType.Coins));

        // More than the balance: the server refuses, and the client's balance comes back to the server's.
        CurrencyManager.Instance.AddCurrency(1000, CurrencyType.Gems);
        // This costs gems + 100 while the server holds only gems - 2, so the server must refuse
        // it.
        ChangeEventController.Instance.AddChangeEvent(new SpeedUpOrderBoardCooldownChangeEventMessage(0, gems + 100));
        Engine.Step(0.1f);

        Assert.Equal(gems - 2, ServerUser.Gems);
        // After the refusal the client balance drops back from its local +1000 to gems - 2. Asking
        // for gems - 1 is then exactly 1 short: with 20 gems the balance is 18, and 19 misses by
        // 1.
        Assert.Equal(1, CurrencyManager.Instance.CurrencyMissing(gems - 1, CurrencyType.Gems));
    }

    [Fact]
    public void J16_RegisterChangeEventWrappersAtStart()
    {
        // Registers the wrappers. Messages with a wrapper come back wrapped with the same key and
        // bytes, and a message without one comes back as the same object.
        AppChangeEventFactoryInit.Init();
        var message = new BuildConstructableChangeEventMessage(3);
        var fertilize = new FertilizeBuildingChangeEventMessage(3, 1);

        IChangeEvent wrapped = ChangeEventFactory.WrapChangeEvent(message);
        var wrappedTap = Assert.IsType<LootCustomerCTATappedChangeEvent>(ChangeEventFactory.WrapChangeEvent(new LootCustomerCTATappedChangeEventMessage(11)));

        Assert.IsType<CellChangeEvent>(wrapped);
        Assert.Equal("BuildConstructableChangeEventMessage", wrapped.GetSerializationKey());
        Assert.Equal(message.Serialize(), ((ISerializableByteArray)wrapped).Serialize());
        Assert.Equal(11, wrappedTap.ItemId);
        Assert.Same(fertilize, ChangeEventFactory.WrapChangeEvent(fertilize));
        // A wrapper type that does not fit the message type is refused with ArgumentException
        // instead of being registered.
        Assert.Throws<ArgumentException>(() => ChangeEventFactory.RegisterChangeEventWrapper(typeof(FertilizeBuildingChangeEventMessage), typeof(LootCustomerCTATappedChangeEvent)));
    }

    [Fact]
    public void ChangeEventsAreAppliedInQueueOrder()
    {
        int gems = ServerUser.Gems;
        // With 20 gems the first event spends 15 and leaves 5, so the second, which costs 10, is
        // refused and the server ends at 5.
        var first = new SpeedUpOrderBoardCooldownChangeEventMessage(0, gems - 5);
        var second = new SpeedUpOrderBoardCooldownChangeEventMessage(1, 10);

        ChangeEventController.Instance.AddChangeEvent(first);
        ChangeEventController.Instance.AddChangeEvent(second);
        Engine.Step(0.1f);

        // In this order the second is refused (5 left); the other way round the first would be.
        Assert.Equal(5, ServerUser.Gems);
        // Versions rise in the order the events were added, and this is what fixes the order in
        // which they are applied.
        Assert.True(first.ChangeEventMessage.version < second.ChangeEventMessage.version);
    }

    [Fact]
    public void ChangeEventsWaitForTheServerAndAreSentAgain()
    {
        int coins = ServerUser.Coins;
        // Pointing the client at a free port where nothing answers means the step below cannot
        // deliver the event, so it stays queued.
        UseServerPort(FreePort());
        ChangeEventController.Instance.AddChangeEvent(new BuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.COIN_UPSELL, 0) { coins = 40 });
        Engine.Step(0.1f);

        UseServerPort(_server.Port);
        Engine.Step(0.1f);
        // Even with the real port back, one short frame does not resend the event; it arrives only
        // after a longer step lets time pass.
        Assert.Equal(coins, ServerUser.Coins);

        Engine.Step(1f);
        Assert.Equal(coins + 40, ServerUser.Coins);
    }

    [Fact]
    public void ReloadFetchesUserKeysButNotCacheOnlyOrSystemKeys()
    {
        LoadGameData();
        var friends = FacebookFriendsPlayingGame.Instance.Data;
        var constants = GameContextModel<AppConstantsMessage, AppConstants>.Instance.Data;
        // Both the friends key and the constants are changed or kept on the server, but the reload
        // must keep the client's existing objects for them, while the user-level and loot-customer
        // changes come through.
        _server.Player["FacebookFriendsPlayingGame"] = new FacebookFriendPlayingGameDictionaryMessage();
        ServerUser.Level = 9;
        ((UserLootCustomerDictionaryMessage)_server.Player["UserLootCustomers"]).data[9500001] = new UserLootCustomerMessage { LastLeaveTime = 100 };

        GameContextController.Instance.LoadUserGameContextModels(new AppGameContextModelLoader());

        Assert.Equal(9, UserInfo.Instance.Level);
        Assert.Equal(100, UserLootCustomerList.Instance.LoadById(9500001).LastLeaveTime);
        Assert.Same(friends, FacebookFriendsPlayingGame.Instance.Data);
        Assert.Same(constants, GameContextModel<AppConstantsMessage, AppConstants>.Instance.Data);
    }

    [Fact]
    public void ApiRequestIsAnsweredOnALaterFrame()
    {
        var observer = new Observer();
        var request = new TimedOrderRequestOrderMessage();

        // PerformRequest does not call the observer before it returns; the reply is handled during
        // the next engine step.
        StormAPI.Instance.PerformRequest<TimedOrderRequestOrderMessage>(request, observer);
        Assert.Null(observer.Succeeded);
        Engine.Step(0.1f);

        // The server draws the empty timed order set its orders.
        Assert.Same(request, observer.Succeeded.RequestMessage);
        Assert.Equal(2, ((AppTimedOrdersetMessage)_server.Player["TimedOrderList"]).orders.Count);
    }
}
