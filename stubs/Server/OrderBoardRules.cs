// Part of the game-server stand-in: the rules of the order board and of the special (loot)
// customers. A slot takes the ticket at the top of the queue, which then stays at the top, ahead of
// the queue, until the next is taken (the game's merge finds the new tickets after it); delivering
// an order grants its rewards and the loot that its hash picks (as the game picks it), and the slot
// cools down until its next order. The queue is refilled by the game's
// OrderBoardUpdateTicketsMessage (FillTickets).
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Crafting;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using Belsavel.Loot;
using Belsavel.OrderBoard;
using Belsavel.OrderBoard.ChangeEvents;
using Belsavel.Rewards;

namespace Server
{
    internal static class OrderBoardRules
    {
        private const string kSlotsKey = "OrderBoardSlotList";
        private const string kTicketsKey = "OrderBoardTicketList";
        private const string kUserLootCustomersKey = "UserLootCustomers";

        private static int _ticketSerial;

        /// <summary>
        /// The ticket that a slot took last, kept at the top of its queue.
        /// </summary>
        private static SingleOrderTicketMessage _taken;

        /// <summary>
        /// Applies an order board or special customer event; false when the event is none of theirs.
        /// </summary>
        public static bool Apply(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, ProtobufMessage changeEvent, List<string> touchedKeys, out string refusal)
        {
            refusal = null;
            var tap = changeEvent as LootCustomerCTATappedChangeEventMessage;
            var add = changeEvent as OrderBoardAddSlotChangeEventMessage;
            var complete = changeEvent as OrderBoardCompleteOrderChangeEventMessage;
            var partial = changeEvent as OrderBoardCompletePartialOrderChangeEventMessage;
            var discard = changeEvent as OrderBoardDiscardTicketChangeEventMessage;
            var speedUp = changeEvent as SpeedUpOrderBoardCooldownChangeEventMessage;
            if (tap != null)
            {
                refusal = TapLootCustomer(player, content, tap, touchedKeys);
                return true;
            }
            if (add == null && complete == null && partial == null && discard == null && speedUp == null)
            {
                return false;
            }
            foreach (string key in new[] { kSlotsKey, kTicketsKey, "UserInfo", "Board" })
            {
                ChangeEventRules.Touch(touchedKeys, key);
            }
            SingleOrderSlotMessage[] slots = Get<OrderSlotListMessage>(player, kSlotsKey).slots;
            long time = ((IChangeEvent)changeEvent).ChangeEventMessage.time;
            int slotId = add != null ? add.slotId : complete != null ? complete.slotId : partial != null ? partial.slotId : discard != null ? discard.slotId : speedUp.slotId;
            SingleOrderSlotMessage slot = slotId >= 0 && slotId < slots.Length ? slots[slotId] : null;
            if (add != null)
            {
                refusal = slotId != slots.Length ? "slot " + slotId + " is not the next slot" : PlaceTicket(player, slotId, add.ticketId, time, 0);
            }
            else if (slot == null)
            {
                refusal = "no slot " + slotId;
            }
            else if (complete != null)
            {
                refusal = (slot.ticketInfos ?? new SingleOrderItemRequirementMessage[0]).Any(item => item.fulfilledCount < item.requiredCount)
                    ? "the order in slot " + slotId + " is not filled"
                    : TicketRefusal(player, complete.ticketId);
                if (refusal == null)
                {
                    Deliver(player, content, slot, complete.ticketId, complete.hash, time);
                }
            }
            else if (partial != null)
            {
                refusal = TicketRefusal(player, partial.ticketId)
                    ?? ChangeEventRules.Spend(player, partial.favorCost, CurrencyType.Gems, () => Deliver(player, content, slot, partial.ticketId, partial.hash, time));
            }
            else if (discard != null)
            {
                refusal = PlaceTicket(player, slotId, discard.ticketId, time, Get<AppConstantsMessage>(content, "AppConstants").OrderBoardDiscardSlotCooldown);
            }
            else
            {
                refusal = ChangeEventRules.Spend(player, speedUp.cost, CurrencyType.Gems, () => slot.readyTime = time);
            }
            return true;
        }

        /// <summary>
        /// Answers the game's OrderBoardUpdateTicketsMessage: new tickets until the queue holds its
        /// minTickets, each for a few of the product of a craft the player's level unlocks, earning
        /// that product's coins and experience for each one.
        /// </summary>
        public static string FillTickets(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, List<string> touchedKeys)
        {
            ChangeEventRules.Touch(touchedKeys, kTicketsKey);
            var queue = Get<OrderTicketListMessage>(player, kTicketsKey);
            int level = ChangeEventRules.UserInfo(player).Level;
            List<CraftProductMessage> products = Products(player, content);
            if (products.Count == 0)
            {
                return "no craft at level " + level + " to order from";
            }
            var items = Get<ItemDictionaryMessage>(content, "Items");
            while (queue.tickets.Count - Taken(queue.tickets) < queue.minTickets)
            {
                int serial = ++_ticketSerial;
                CraftProductMessage product = products[serial % products.Count];
                int count = 1 + serial % 3;
                ItemMessage item;
                string name = items.data.TryGetValue(product.itemId, out item) ? ((IItemMessage)item).BaseItem.name : "Food";
                queue.tickets.Add(new SingleOrderTicketMessage
                {
                    id = TimeUtils.Now + "-" + serial,
                    name = name + " order",
                    rewards = new SingleOrderRewardMessage { coinCount = product.coins * count, expCount = product.xp * count },
                    itemRequirements = new[] { new SingleOrderItemRequirementMessage { itemId = product.itemId, requiredCount = count } },
                });
            }
            return null;
        }

        /// <summary>
        /// The products of the crafts the player can cook: those the level unlocks and the player knows.
        /// </summary>
        internal static List<CraftProductMessage> Products(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content)
        {
            AppUserInfoMessage user = ChangeEventRules.UserInfo(player);
            return Get<CraftDictionaryMessage>(content, "Crafts").data.Values.OfType<AppCraftMessage>()
                .Where(craft => !craft.isHidden && craft.BaseCraft.minLevel <= user.Level && CookingRules.IsKnown(user, content, craft, TimeUtils.Now))
                .Select(craft => craft.BaseCraft.product).ToList();
        }

        /// <summary>
        /// The order's rewards and its loot (from the loot entry of the player's level before the
        /// rewards), then the next ticket with the submit cooldown.
        /// </summary>
        private static void Deliver(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, SingleOrderSlotMessage slot, string ticketId, string hash, long time)
        {
            int level = ChangeEventRules.UserInfo(player).Level;
            string lootEntryKey = Get<IntToStringDictionaryMessage>(content, "OrderBoardLootSchedule").data
                .Where(entry => entry.Key > 0 && entry.Key <= level).OrderBy(entry => entry.Key).Select(entry => entry.Value).LastOrDefault();
            ChangeEventRules.GrantReward(player, content, new RewardMessage { Cash = slot.rewards.coinCount, Experience = slot.rewards.expCount, FavorPoints = slot.rewards.favorCount });
            GrantLoot(player, content, lootEntryKey, hash);
            PlaceTicket(player, slot.id, ticketId, time, Get<AppConstantsMessage>(content, "AppConstants").OrderBoardSubmitSlotCooldown);
        }

        /// <summary>
        /// The tap counts once intervalMin has passed since the customer last left (never: time 0);
        /// it records the leave and grants the loot of the customer's item.
        /// </summary>
        private static string TapLootCustomer(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, LootCustomerCTATappedChangeEventMessage tap, List<string> touchedKeys)
        {
            foreach (string key in new[] { kUserLootCustomersKey, "UserInfo", "Board" })
            {
                ChangeEventRules.Touch(touchedKeys, key);
            }
            int itemId = tap.lootCustomerItemId;
            LootCustomerMessage customer;
            Get<LootCustomerDictionaryMessage>(content, "LootCustomers").data.TryGetValue(itemId, out customer);
            NpcSpawnIntervalMessage interval = customer == null ? null : customer.SpawnSchedule(ChangeEventRules.UserInfo(player).Level);
            if (interval == null)
            {
                return "no special customer " + itemId + " at the player's level";
            }
            var records = Get<UserLootCustomerDictionaryMessage>(player, kUserLootCustomersKey).data;
            UserLootCustomerMessage record;
            long lastLeaveTime = records.TryGetValue(itemId, out record) ? record.LastLeaveTime : 0;
            long time = tap.ChangeEventMessage.time;
            if (lastLeaveTime + interval.intervalMin > time)
            {
                return "special customer " + itemId + " left less than " + interval.intervalMin + " seconds ago";
            }
            records[itemId] = new UserLootCustomerMessage { LastLeaveTime = time };
            string lootEntryKey;
            Get<ItemLootDictionaryMessage>(content, "ItemLoot").data.TryGetValue(itemId, out lootEntryKey);
            GrantLoot(player, content, lootEntryKey, new LootCustomerCTATappedChangeEvent(tap).LootHashPrefix());
            return null;
        }

        internal static void GrantLoot(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, string lootEntryKey, string hash)
        {
            var drops = new List<ILootDrop>();
            Get<LootDropDictionaryMessage>(content, "LootDrop").SelectLoot(lootEntryKey, hash, drops);
            foreach (ILootDrop drop in drops)
            {
                ChangeEventRules.GrantReward(player, content, drop.GetReward());
            }
        }

        private static string TicketRefusal(Dictionary<string, ProtobufMessage> player, string ticketId)
        {
            List<SingleOrderTicketMessage> tickets = Get<OrderTicketListMessage>(player, kTicketsKey).tickets;
            int next = Taken(tickets);
            return tickets.Count > next && tickets[next].id == ticketId ? null : "ticket " + ticketId + " is not the next ticket";
        }

        /// <summary>
        /// 1 when the top ticket is the one a slot took last, else 0.
        /// </summary>
        private static int Taken(List<SingleOrderTicketMessage> tickets)
        {
            return tickets.Count > 0 && tickets[0] == _taken ? 1 : 0;
        }

        /// <summary>
        /// The next ticket, which must be ticketId, moves into the slot (a new one at the end, or in
        /// place of the slot's order), ready after the cooldown.
        /// </summary>
        private static string PlaceTicket(Dictionary<string, ProtobufMessage> player, int slotId, string ticketId, long time, long cooldown)
        {
            string refusal = TicketRefusal(player, ticketId);
            if (refusal != null)
            {
                return refusal;
            }
            List<SingleOrderTicketMessage> tickets = Get<OrderTicketListMessage>(player, kTicketsKey).tickets;
            tickets.RemoveRange(0, Taken(tickets));
            SingleOrderTicketMessage ticket = _taken = tickets[0];
            var slotList = Get<OrderSlotListMessage>(player, kSlotsKey);
            var slot = new SingleOrderSlotMessage { id = slotId, name = ticket.name, startTime = time, readyTime = time + cooldown, rewards = ticket.rewards, ticketInfos = ticket.itemRequirements };
            if (slotId < slotList.slots.Length)
            {
                slotList.slots[slotId] = slot;
            }
            else
            {
                slotList.slots = slotList.slots.Concat(new[] { slot }).ToArray();
            }
            return null;
        }

        private static T Get<T>(Dictionary<string, ProtobufMessage> messages, string key) where T : ProtobufMessage, new()
        {
            ProtobufMessage message;
            return messages.TryGetValue(key, out message) ? (T)message : new T();
        }
    }
}
