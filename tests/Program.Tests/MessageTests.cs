/*
 * Checks protobuf messages and their helpers without a server: serialization round trips, the
 * state steps of a board cell, spawn schedules, ingredient and currency-cost helpers, and craft
 * cloning. The constructor resets the engine, so each test starts from a fresh engine.
 * MakeIngredient builds the app-level item that two of the tests read.
 */
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Crafting;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using Xunit;

[Collection("Engine")]
public class MessageTests
{
    public MessageTests()
    {
        UnityEngine.Engine.Reset();
    }

    /// <summary>
    /// Fills the base, board and ingredient parts plus one level limit (level 5 → 60), so a round
    /// trip can show that each part survives.
    /// </summary>
    private static AppItemMessage MakeIngredient(int itemId, int typeMask)
    {
        AppItemMessage item = new AppItemMessage();
        item.BaseItem = new BaseItemMessage { itemId = itemId, name = "flour" };
        item.CellBoardItem = new CellBoardItemMessage { itemId = itemId, minLevel = 3, cost = 40 };
        item.IngredientItem = new IngredientItemMessage { IngredientTypeMask = typeMask, BuildMaturity = 30 };
        item.itemLimits = new IntToIntDictionaryMessage();
        item.itemLimits.data[5] = 60;
        return item;
    }

    [Fact]
    public void ItemDictionaryKeepsAppItemsThroughSerializeAndDeserialize()
    {
        ItemDictionaryMessage items = new ItemDictionaryMessage();
        items.data[7] = MakeIngredient(7, 2);
        // Item 8 is a plain ItemMessage, so the read-back checks that each entry keeps its own
        // type rather than all becoming AppItemMessage.
        items.data[8] = new ItemMessage { BaseItem = new BaseItemMessage { itemId = 8, quantity = 3 } };

        // Reads the bytes two ways, into a new message and into an existing one, and the loop
        // checks both results.
        ItemDictionaryMessage copy = ProtobufMessage.Deserialize<ItemDictionaryMessage>(items.Serialize());
        ItemDictionaryMessage merged = new ItemDictionaryMessage();
        merged.Deserialize(items.Serialize());

        foreach (ItemDictionaryMessage read in new[] { copy, merged })
        {
            AppItemMessage item = Assert.IsType<AppItemMessage>(read.data[7]);
            Assert.Equal("flour", item.BaseItem.name);
            Assert.Equal(3, item.MinLevel);
            Assert.True(item.IsIngredient);
            Assert.False(item.IsAppliance);
            Assert.Equal(60, item.itemLimits.data[5]);
            Assert.IsType<ItemMessage>(read.data[8]);
            Assert.Equal(3, read.data[8].BaseItem.GetQuantity());
        }
    }

    [Fact]
    public void ChangeEventKeepsHeaderAndNamesItsType()
    {
        PurchaseIngredientChangeEventMessage change = new PurchaseIngredientChangeEventMessage(12UL, 7, 2);
        // The time is set on the shared header, so the read-back shows that the header is
        // serialized along with the event's own fields.
        change.ChangeEventMessage.time = 1000;

        PurchaseIngredientChangeEventMessage read = ProtobufMessage.Deserialize<PurchaseIngredientChangeEventMessage>(change.Serialize());

        Assert.Equal(1000, read.ChangeEventMessage.time);
        Assert.Equal(12UL, read.cellId);
        Assert.Equal(2, read.quantity);
        Assert.Equal("PurchaseIngredientChangeEventMessage", read.GetSerializationKey());
    }

    [Fact]
    public void CellGoesFromConstructionThroughBuildingToReady()
    {
        // Constructable with a start time 100 s ahead: under construction. Once the flag is
        // cleared, the cell is building until startTime is no longer ahead of now, and then it is
        // ready.
        BaseCellMessage cell = new BaseCellMessage { isConstructable = true, startTime = TimeUtils.Now + 100 };
        Assert.True(cell.IsUnderConstruction());
        Assert.False(cell.IsBeingBuilt());
        Assert.False(cell.IsReady());

        cell.SetIsConstructable(false);
        Assert.True(cell.IsBeingBuilt());
        Assert.False(cell.IsReady());

        cell.startTime = TimeUtils.Now;
        Assert.False(cell.IsBeingBuilt());
        Assert.True(cell.IsReady());
    }

    [Fact]
    public void SpawnScheduleTakesTheHighestLevelNotAbovePlayerLevel()
    {
        LootCustomerMessage customer = new LootCustomerMessage();
        // The keys are inserted as 8 then 3. Level 2 is below both and gives null, level 7 picks
        // key 3, and level 20 picks key 8.
        customer.spawnSchedule[8] = new NpcSpawnIntervalMessage { intervalMax = 80 };
        customer.spawnSchedule[3] = new NpcSpawnIntervalMessage { intervalMax = 30 };

        Assert.Null(customer.SpawnSchedule(2));
        Assert.Equal(30, customer.SpawnSchedule(7).intervalMax);
        Assert.Equal(80, customer.SpawnSchedule(20).intervalMax);
    }

    [Fact]
    public void IngredientBelongsToTheGrocersOfItsMaskAndPricesInItsCurrency()
    {
        // Mask 2 | 4 = 6: grocer 4 shares a bit with it, grocer 1 does not.
        AppItemMessage item = MakeIngredient(7, 2 | 4);

        Assert.True(item.IsIngredientForGrocer(4));
        Assert.False(item.IsIngredientForGrocer(1));
        Assert.Equal("40", item.GetCurrencyCostValueLabel());

        // Once favorCost is set, it is shown instead of the coin cost of 40, and the icon differs
        // from that of an item with default costs.
        item.CellBoardItem.favorCost = 5;
        Assert.Equal("5", item.GetCurrencyCostValueLabel());
        Assert.NotEqual(new AppItemMessage { CellBoardItem = new CellBoardItemMessage() }.GetCurrencyCostIcon(), item.GetCurrencyCostIcon());
    }

    [Fact]
    public void CraftCloneCanBeDisabledAlone()
    {
        AppCraftMessage craft = new AppCraftMessage();
        craft.BaseCraft = new BaseCraftMessage { craftId = 4, maturity = 60 };
        craft.BaseCraft.product = new CraftProductMessage { itemId = 7, quantity = 5, coins = 30 };
        craft.BaseCraft.parts.Add(new CraftPartMessage { itemId = 9, quantity = 2 });

        // Only the clone is disabled: the original stays enabled, while yield, income and parts
        // carry over into a separate BaseCraft.
        AppCraftMessage clone = craft.Clone();
        clone.IsSelectionEnabled = false;

        Assert.True(craft.IsSelectionEnabled);
        Assert.Equal(5, clone.GetYield());
        Assert.Equal(30, clone.GetIncome());
        Assert.Single(clone.BaseCraft.parts);
        Assert.NotSame(craft.BaseCraft, clone.BaseCraft);
    }
}
