// Part of the game-server stand-in: the rules of the quests. The start file's quests that have no
// start time start with the server; a quest with a duration expires that many seconds after its
// start. The timed orders an event fills and the order sets it delivers count toward the tasks of
// the quests in progress (the game never sends that progress). A quest whose tasks are done
// completes for its reward and starts the next of its chain; an expired one is closed, or its last
// chance bought for its reward.
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Quests;
using Belsavel.Quests.ChangeEvents;

namespace Server
{
    public static class QuestRules
    {
        private const string kProgressKey = "QuestProgress";

        public static void StartQuests(Dictionary<string, ProtobufMessage> player)
        {
            foreach (QuestProgressMessage progress in Progress(player).data.Values.Where(progress => progress.startTime == 0))
            {
                progress.startTime = TimeUtils.Now;
            }
        }

        /// <summary>
        /// Applies a quest event, or any other by ChangeEventRules and then counts what it did
        /// toward the quests' tasks; null when applied, else why it was refused.
        /// </summary>
        public static string Apply(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, ProtobufMessage changeEvent, List<string> touchedKeys)
        {
            var seen = changeEvent as QuestSeenChangeEventMessage;
            var complete = changeEvent as CompleteQuestChangeEventMessage;
            var expired = changeEvent as CompleteExpiredQuestChangeEventMessage;
            long time = ((IChangeEvent)changeEvent).ChangeEventMessage.time;
            if (seen == null && complete == null && expired == null)
            {
                int filled = FilledOrders(player);
                string refusal = ChangeEventRules.Apply(player, content, changeEvent, touchedKeys);
                int sets = refusal == null && changeEvent is TimedOrderCompleteOrdersetChangeEventMessage ? 1 : 0;
                if (refusal == null)
                {
                    Count(player, content, time, System.Math.Max(0, FilledOrders(player) - filled), sets, touchedKeys);
                }
                return refusal;
            }
            foreach (string key in new[] { kProgressKey, "UserInfo", "Board" })
            {
                ChangeEventRules.Touch(touchedKeys, key);
            }
            var progresses = Progress(player).data;
            int questId = seen != null ? seen.questId : complete != null ? complete.questId : expired.questId;
            QuestProgressMessage progress;
            QuestMessage quest = Quest(content, questId);
            if (quest == null || !progresses.TryGetValue(questId, out progress) || progress.completed)
            {
                return "quest " + questId + " is not in progress";
            }
            if (seen != null)
            {
                progress.seen = true;
                return null;
            }
            if (complete != null)
            {
                if (IsExpired(quest, progress, time) || quest.tasks.Where((task, i) => i >= progress.taskProgress.Count || progress.taskProgress[i] < task.goal).Any())
                {
                    return "quest " + questId + " has expired or has tasks to do";
                }
                progress.completed = true;
                Grant(player, content, quest);
                int next = Quests(content).Where(entry => entry.Value.parentQuestId == questId).Select(entry => entry.Key).DefaultIfEmpty(0).Min();
                if (next != 0 && !progresses.ContainsKey(next))
                {
                    progresses[next] = new QuestProgressMessage { startTime = time };
                }
                return null;
            }
            if (!IsExpired(quest, progress, time))
            {
                return "quest " + questId + " has not expired";
            }
            if (!expired.bought)
            {
                progresses.Remove(questId);
                return null;
            }
            return quest.lastChanceCost <= 0 ? "quest " + questId + " has no last chance" : ChangeEventRules.Spend(player, quest.lastChanceCost, CurrencyType.Gems, () =>
            {
                Grant(player, content, quest);
                progresses.Remove(questId);
            });
        }

        /// <summary>
        /// Adds the orders filled and sets delivered to the tasks that count them, up to their goals.
        /// </summary>
        private static void Count(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, long time, int orders, int sets, List<string> touchedKeys)
        {
            if (orders == 0 && sets == 0)
            {
                return;
            }
            ChangeEventRules.Touch(touchedKeys, kProgressKey);
            foreach (var entry in Progress(player).data)
            {
                QuestMessage quest = Quest(content, entry.Key);
                QuestProgressMessage progress = entry.Value;
                if (quest == null || progress.completed || IsExpired(quest, progress, time))
                {
                    continue;
                }
                for (int i = 0; i < quest.tasks.Count; i++)
                {
                    QuestTaskMessage task = quest.tasks[i];
                    int count = task.type == AppQuestTaskType.QuestTaskCompleteTimedOrder.Name ? orders
                        : task.type == AppQuestTaskType.QuestTaskCompleteTimedOrderset.Name ? sets : 0;
                    while (progress.taskProgress.Count <= i)
                    {
                        progress.taskProgress.Add(0);
                    }
                    progress.taskProgress[i] = System.Math.Min(task.goal, progress.taskProgress[i] + count);
                }
            }
        }

        private static bool IsExpired(QuestMessage quest, QuestProgressMessage progress, long time)
        {
            return quest.duration > 0 && progress.startTime + quest.duration <= time;
        }

        private static void Grant(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, QuestMessage quest)
        {
            if (quest.reward != null)
            {
                ChangeEventRules.GrantReward(player, content, quest.reward);
            }
        }

        private static int FilledOrders(Dictionary<string, ProtobufMessage> player)
        {
            ProtobufMessage message;
            var set = player.TryGetValue("TimedOrderList", out message) ? (AppTimedOrdersetMessage)message : null;
            return set == null ? 0 : set.orders.Count(order => order.itemRequirementComponentMessage.requirements.All(item => item.fulfilledCount >= item.requiredCount));
        }

        private static Dictionary<int, QuestMessage> Quests(Dictionary<string, ProtobufMessage> content)
        {
            return ((QuestDictionaryMessage)content["Quests"]).data;
        }

        private static QuestMessage Quest(Dictionary<string, ProtobufMessage> content, int questId)
        {
            QuestMessage quest;
            return Quests(content).TryGetValue(questId, out quest) ? quest : null;
        }

        private static SharedQuestProgressMapMessage Progress(Dictionary<string, ProtobufMessage> player)
        {
            ProtobufMessage message;
            if (!player.TryGetValue(kProgressKey, out message))
            {
                player[kProgressKey] = message = new SharedQuestProgressMapMessage();
            }
            return (SharedQuestProgressMapMessage)message;
        }
    }
}
