/*
 * Registers, with ChangeEventFactory, the wrapper type to use for each app-specific change event
 * message type. This lets cooking, serving, purchase, construction and loot customer messages be
 * turned into wrapped change events.
 */
namespace Belsavel.Game.ChangeEvents
{

using Belsavel.CellBoard;
using Belsavel.Core.ChangeEvents;

public static class AppChangeEventFactoryInit
{
    /// <summary>
    /// These calls registers the ChangeEventWrappers with the ChangeEventFactory to create CellChangeEvents.
    /// </summary>
    public static void Init()
    {
        // Each registration pairs a message type with a wrapper type. Init has to run before the
        // factory handles any of these messages. Most pairs here use the generic CellChangeEvent
        // as the wrapper.
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.DiscardServingCraftChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.FertilizeCookingCraftChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.FertilizeServingCraftChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.FertilizeSocialCookingCraftChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.FertilizeSocialServingCraftChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.HarvestCookingCraftWithOrderBoardChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.HarvestIngredientCraftChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.ServeFoodChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.StartCookingCraftChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.BuildConstructableChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.PurchaseIngredientChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.PurchaseIngredientSpeedUpChangeEventMessage), typeof(CellChangeEvent));
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.UnlockIngredientChangeEventMessage), typeof(CellChangeEvent));
        // The loot customer call-to-action message is the only one here wrapped in its own
        // LootCustomerCTATappedChangeEvent type rather than CellChangeEvent.
        ChangeEventFactory.RegisterChangeEventWrapper(typeof(ChangeEvents.LootCustomerCTATappedChangeEventMessage), typeof(LootCustomerCTATappedChangeEvent));

    }
}
}
