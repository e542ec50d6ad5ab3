/*
 * Wraps a level-to-key map loaded into the game context and returns the key for the highest listed
 * level that does not exceed a given level.
 */
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using System.Collections.Generic;

namespace Belsavel.Game
{
    public class OrderBoardLootSchedule : GameContextModel<IntToStringDictionaryMessage, OrderBoardLootSchedule>
    {
        public OrderBoardLootSchedule() {}

        private Dictionary<int, string> Schedule {
            get {
                return Data.data;
            }
        }

        public string GetLootEntryKeyForLevel(int level) {
            int maxLevel = 0;
            string result = string.Empty;

            foreach (int responseLevel in Data.data.Keys) {
                // With keys 1, 5 and 10 and level 7, key 5 wins. If every key is above the level,
                // or no key is above 0, the result stays empty.
                if (responseLevel > maxLevel && responseLevel <= level) {
                    maxLevel = responseLevel;
                    result = Data.data[responseLevel];
                }
            }

            return result;
        }
    }
}
