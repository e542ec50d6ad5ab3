using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// A special (loot) customer: its item and its arrival schedule by level.
    /// </summary>
    [ProtoContract]
    public class LootCustomerMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int itemId;
        [ProtoMember(2)] public Dictionary<int, NpcSpawnIntervalMessage> spawnSchedule = new Dictionary<int, NpcSpawnIntervalMessage>();

        /// <summary>
        /// The schedule of the highest level not above the player's level, or null when the customer has
        /// none yet. Example: schedules for levels 3 and 8 give the level 3 one at levels 3 to 7.
        /// </summary>
        public NpcSpawnIntervalMessage SpawnSchedule(int level)
        {
            NpcSpawnIntervalMessage result = null;
            int bestLevel = int.MinValue;
            foreach (KeyValuePair<int, NpcSpawnIntervalMessage> entry in spawnSchedule)
            {
                if (entry.Key <= level && entry.Key > bestLevel)
                {
                    bestLevel = entry.Key;
                    result = entry.Value;
                }
            }
            return result;
        }
    }
}
