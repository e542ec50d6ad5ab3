// Part of the game-server stand-in: the rules of the timed order set. A set asks for the products of
// the crafts the player's level unlocks; it runs OrdersetTimeout seconds from its start, and once it
// is delivered or has run out it cools down as long. The game's TimedOrderRequestOrderMessage draws
// the next set's orders (DrawOrders).
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.OrderEntityComponentSystem;

namespace Server
{
    internal static class TimedOrderSetRules
    {
        private const string kSetKey = "TimedOrderList";
        private const int kOrdersPerSet = 2;

        private static int _drawSerial;

        /// <summary>
        /// Applies a timed order set event; false when the event is none of its.
        /// </summary>
        public static bool Apply(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, ProtobufMessage changeEvent, List<string> touchedKeys, out string refusal)
        {
            refusal = null;
            var start = changeEvent as TimedOrderStartOrderSetChangeEventMessage;
            var expire = changeEvent as TimedOrderExpireOrderSetChangeEventMessage;
            var complete = changeEvent as TimedOrderCompleteOrdersetChangeEventMessage;
            var completeOne = changeEvent as TimedOrderCompleteOrderWithFavorChangeEventMessage;
            var completeAll = changeEvent as TimedOrderCompleteOrdersetWithFavorChangeEventMessage;
            var speedUp = changeEvent as TimedOrderSpeedUpCooldownWithFavorChangeEventMessage;
            if (start == null && expire == null && complete == null && completeOne == null && completeAll == null && speedUp == null)
            {
                return false;
            }
            foreach (string key in new[] { kSetKey, "UserInfo", "Board" })
            {
                ChangeEventRules.Touch(touchedKeys, key);
            }
            AppTimedOrdersetMessage set = Set(player);
            AppTimerComponentMessage timer = set.AppTimerComponentMessage;
            long time = ((IChangeEvent)changeEvent).ChangeEventMessage.time;
            long timeout = Timeout(content);
            if (start != null)
            {
                refusal = time < timer.cooldown ? "the set cools down until " + timer.cooldown : set.orders.Count == 0 ? DrawOrders(player, content, touchedKeys) : null;
                if (refusal == null)
                {
                    timer.startTime = time;
                    timer.cooldown = time;
                    timer.timeout = time + timeout;
                    timer.started = true;
                }
            }
            else if (expire != null)
            {
                refusal = time < timer.timeout ? "the set runs until " + timer.timeout : null;
                if (refusal == null)
                {
                    CoolDown(set, time, timeout);
                }
            }
            else if (complete != null)
            {
                refusal = set.orders.Count == 0 || set.orders.Any(order => Requirements(order).Any(item => item.fulfilledCount < item.requiredCount))
                    ? "the orders are not filled"
                    : null;
                if (refusal == null)
                {
                    OrderBoardRules.GrantLoot(player, content, set.rewardComponentMessage.lootEntryKey, complete.hash);
                    CoolDown(set, time, timeout);
                }
            }
            else if (completeOne != null)
            {
                int index = completeOne.orderIndex;
                refusal = index < 0 || index >= set.orders.Count
                    ? "no order " + index
                    : ChangeEventRules.Spend(player, completeOne.cost, CurrencyType.Gems, () => Fill(set.orders[index]));
            }
            else if (completeAll != null)
            {
                refusal = ChangeEventRules.Spend(player, completeAll.cost, CurrencyType.Gems, () => set.orders.ForEach(Fill));
            }
            else
            {
                // The cooldown ends now and the set runs from now.
                refusal = time >= timer.cooldown ? "the set is not cooling down" : ChangeEventRules.Spend(player, speedUp.cost, CurrencyType.Gems, () =>
                {
                    timer.cooldown = time;
                    timer.timeout = time + timeout;
                });
            }
            return true;
        }

        /// <summary>
        /// Answers the game's TimedOrderRequestOrderMessage: a set without orders gets kOrdersPerSet
        /// of them, each for one of a product of a craft the player's level unlocks, due
        /// OrdersetTimeout after its cooldown (or after now, when that is over).
        /// </summary>
        public static string DrawOrders(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, List<string> touchedKeys)
        {
            ChangeEventRules.Touch(touchedKeys, kSetKey);
            AppTimedOrdersetMessage set = Set(player);
            if (set.orders.Count > 0)
            {
                return null;
            }
            List<int> products = OrderBoardRules.Products(player, content).Select(product => product.itemId).ToList();
            if (products.Count == 0)
            {
                return "no craft at level " + ChangeEventRules.UserInfo(player).Level + " to order from";
            }
            for (int i = 0; i < kOrdersPerSet; i++)
            {
                var requirement = new ItemRequirementMessage { itemId = products[++_drawSerial % products.Count], requiredCount = 1 };
                var order = new AppTimedOrderMessage();
                order.itemRequirementComponentMessage.requirements.Add(requirement);
                set.orders.Add(order);
            }
            AppTimerComponentMessage timer = set.AppTimerComponentMessage;
            timer.timeout = System.Math.Max(timer.cooldown, TimeUtils.Now) + Timeout(content);
            return null;
        }

        /// <summary>
        /// The orders go and the cooldown starts: startTime is its start (from which the game prices
        /// skipping it).
        /// </summary>
        private static void CoolDown(AppTimedOrdersetMessage set, long time, long length)
        {
            set.orders.Clear();
            set.AppTimerComponentMessage.startTime = time;
            set.AppTimerComponentMessage.cooldown = time + length;
        }

        private static void Fill(AppTimedOrderMessage order)
        {
            foreach (ItemRequirementMessage item in Requirements(order))
            {
                item.fulfilledCount = item.requiredCount;
            }
        }

        private static List<ItemRequirementMessage> Requirements(AppTimedOrderMessage order)
        {
            return order.itemRequirementComponentMessage.requirements;
        }

        private static long Timeout(Dictionary<string, ProtobufMessage> content)
        {
            return ((AppConstantsMessage)content["AppConstants"]).OrdersetTimeout;
        }

        private static AppTimedOrdersetMessage Set(Dictionary<string, ProtobufMessage> player)
        {
            ProtobufMessage message;
            if (!player.TryGetValue(kSetKey, out message))
            {
                player[kSetKey] = message = new AppTimedOrdersetMessage();
            }
            return (AppTimedOrdersetMessage)message;
        }
    }
}
