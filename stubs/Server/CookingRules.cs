// Part of the game-server stand-in: the rules of cooking. Cooking a craft on an appliance takes its
// parts from the board's storage and counts toward the craft's mastery ("ItemMastery"); its harvest
// feeds the order board's ready slots, then the running timed order set, and puts what is left on
// the empty counter with the lowest cell id, as the game does (refused when the order board can't
// take all and no counter is empty); learning a craft pays its discovery and ends after its time.
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core.Protobuf;
using Belsavel.Crafting;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.OrderBoard;
using Belsavel.OrderEntityComponentSystem;

namespace Server
{
    /// <summary>
    /// Apply turns a start-cooking, harvest or start-discovery event into a refusal text, or null
    /// when it applied, and returns false for any other event. It marks all five player keys as
    /// touched before any check, so a refused event reports them too. A discovery is charged in
    /// coins through ChangeEventRules.Spend, and only its callback records the end time. Starting
    /// and harvesting both need a built appliance. StartCooking takes the parts from storage,
    /// stamps the appliance with the craft and the start time, and adds one to the product's
    /// mastery count. Harvest runs only once startTime plus maturity has passed, and it clears the
    /// appliance's craftId afterwards.
    /// </summary>
    internal static class CookingRules
    {
        private const int kCounterCategory = 30;

        /// <summary>
        /// Applies a cooking event; false when the event is none of them.
        /// </summary>
        public static bool Apply(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, ProtobufMessage changeEvent, List<string> touchedKeys, out string refusal)
        {
            refusal = null;
            var start = changeEvent as StartCookingCraftChangeEventMessage;
            var harvest = changeEvent as HarvestCookingCraftWithOrderBoardChangeEventMessage;
            var learn = changeEvent as StartDiscoveryChangeEventMessage;
            if (start == null && harvest == null && learn == null)
            {
                return false;
            }
            foreach (string key in new[] { "UserInfo", "Board", "ItemMastery", "OrderBoardSlotList", "TimedOrderList" })
            {
                ChangeEventRules.Touch(touchedKeys, key);
            }
            AppUserInfoMessage user = ChangeEventRules.UserInfo(player);
            BoardMessage board = ChangeEventRules.Board(player);
            CraftDictionaryMessage crafts = (CraftDictionaryMessage)content["Crafts"];
            if (learn != null)
            {
                var discoveries = (DiscoveryDictionaryMessage)content["Discovery"];
                DiscoveryMessage discovery;
                refusal = !discoveries.data.TryGetValue(learn.craftId, out discovery) || user.discoveries.ContainsKey(learn.craftId)
                    ? "craft " + learn.craftId + " has no discovery to start"
                    : ChangeEventRules.Spend(player, discovery.cost, CurrencyType.Coins, () => user.discoveries[learn.craftId] = learn.ChangeEventMessage.time + discovery.time);
                return true;
            }
            ulong cellId = start != null ? start.cellId : harvest.cellId;
            CellMessage cell;
            BaseCellMessage appliance = board.cells.TryGetValue(cellId, out cell) && IsKind(content, cell.BaseCell, item => item.IsAppliance) ? cell.BaseCell : null;
            if (appliance == null || !appliance.IsReady())
            {
                refusal = "cell " + cellId + " is no built appliance";
                return true;
            }
            long time = start != null ? start.ChangeEventMessage.time : harvest.ChangeEventMessage.time;
            CraftMessage craftMessage;
            var craft = crafts.data.TryGetValue(start != null ? start.craftId : appliance.craftId, out craftMessage) ? (AppCraftMessage)craftMessage : null;
            if (start != null)
            {
                refusal = StartCooking(player, content, user, board, appliance, craft, time);
            }
            else if (craft == null || appliance.startTime + craft.BaseCraft.maturity > time)
            {
                refusal = "nothing is cooked on cell " + cellId;
            }
            else
            {
                refusal = Harvest(player, content, board, appliance, craft, time);
            }
            return true;
        }

        private static string StartCooking(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, AppUserInfoMessage user, BoardMessage board, BaseCellMessage appliance, AppCraftMessage craft, long time)
        {
            if (craft == null || appliance.craftId != 0 || craft.BaseCraft.minLevel > user.Level || !IsKnown(user, content, craft, time))
            {
                return "the craft can't be cooked on cell " + appliance.cellId;
            }
            if (craft.BaseCraft.parts.Any(part => ChangeEventRules.Stored(board, part.itemId) < part.quantity))
            {
                return "the craft's parts are not in storage";
            }
            foreach (CraftPartMessage part in craft.BaseCraft.parts)
            {
                board.storedItems[part.itemId] = ChangeEventRules.Stored(board, part.itemId) - part.quantity;
            }
            appliance.craftId = craft.BaseCraft.craftId;
            appliance.startTime = time;
            ProtobufMessage message;
            if (!player.TryGetValue("ItemMastery", out message))
            {
                player["ItemMastery"] = message = new IntToIntDictionaryMessage();
            }
            var mastery = ((IntToIntDictionaryMessage)message).data;
            int itemId = craft.BaseCraft.product.itemId;
            mastery[itemId] = (mastery.TryGetValue(itemId, out int cooks) ? cooks : 0) + 1;
            return null;
        }

        private static string Harvest(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, BoardMessage board, BaseCellMessage appliance, AppCraftMessage craft, long time)
        {
            int itemId = craft.BaseCraft.product.itemId;
            int servings = craft.BaseCraft.product.quantity;
            ProtobufMessage message;
            var slots = player.TryGetValue("OrderBoardSlotList", out message) ? ((OrderSlotListMessage)message).slots : new SingleOrderSlotMessage[0];
            // The first requirement of the item in each ready slot, as the game fills them.
            var boardNeeds = slots.Where(slot => slot.readyTime <= time)
                .Select(slot => (slot.ticketInfos ?? new SingleOrderItemRequirementMessage[0]).FirstOrDefault(item => item.itemId == itemId))
                .Where(item => item != null).ToList();
            BaseCellMessage counter = board.cells.Values.Select(c => c.BaseCell)
                .Where(c => IsKind(content, c, item => item.CellBoardItem.category == kCounterCategory) && c.servings == 0).OrderBy(c => c.cellId).FirstOrDefault();
            if (counter == null && boardNeeds.Sum(item => item.requiredCount - item.fulfilledCount) < servings)
            {
                return "no empty counter for the food of cell " + appliance.cellId;
            }
            foreach (var item in boardNeeds)
            {
                int taken = System.Math.Min(servings, item.requiredCount - item.fulfilledCount);
                item.fulfilledCount += taken;
                servings -= taken;
            }
            var set = player.TryGetValue("TimedOrderList", out message) ? (AppTimedOrdersetMessage)message : null;
            if (set != null && set.AppTimerComponentMessage.timeout > time && set.AppTimerComponentMessage.cooldown <= time)
            {
                foreach (var item in set.orders.SelectMany(order => order.itemRequirementComponentMessage.requirements).Where(item => item.itemId == itemId))
                {
                    int taken = System.Math.Min(servings, item.requiredCount - item.fulfilledCount);
                    item.fulfilledCount += taken;
                    servings -= taken;
                }
            }
            if (servings > 0)
            {
                counter.craftId = craft.BaseCraft.craftId;
                counter.servings = servings;
            }
            appliance.craftId = 0;
            return null;
        }

        /// <summary>
        /// The craft has no discovery, or the player's learning of it ended by the time.
        /// </summary>
        internal static bool IsKnown(AppUserInfoMessage user, Dictionary<string, ProtobufMessage> content, AppCraftMessage craft, long time)
        {
            long learned;
            return !((DiscoveryDictionaryMessage)content["Discovery"]).data.ContainsKey(craft.BaseCraft.craftId)
                || (user.discoveries.TryGetValue(craft.BaseCraft.craftId, out learned) && learned <= time);
        }

        private static bool IsKind(Dictionary<string, ProtobufMessage> content, BaseCellMessage cell, System.Func<AppItemMessage, bool> kind)
        {
            AppItemMessage item = ChangeEventRules.Item(content, cell.itemId);
            return item != null && kind(item);
        }
    }
}
