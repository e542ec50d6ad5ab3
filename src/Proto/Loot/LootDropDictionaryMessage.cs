using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Loot
{
    /// <summary>
    /// The loot entries by key, each with the drops it can give.
    /// </summary>
    [ProtoContract]
    public class LootDropDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<string, LootEntryMessage> data = new Dictionary<string, LootEntryMessage>();

        /// <summary>
        /// Adds to results the drop that the entry gives for the hash: one drop picked by weight, the
        /// same for the same hash wherever it is picked (the game and the server). An unknown entry,
        /// or one without weight, gives none.
        /// </summary>
        public void SelectLoot(string lootEntryKey, string hash, List<ILootDrop> results)
        {
            LootEntryMessage entry;
            if (lootEntryKey == null || !data.TryGetValue(lootEntryKey, out entry))
            {
                return;
            }
            int totalWeight = entry.drops.Sum(drop => Math.Max(0, drop.weight));
            if (totalWeight <= 0)
            {
                return;
            }
            int roll = new Random(StableHash(hash)).Next(totalWeight);
            foreach (LootDropMessage drop in entry.drops)
            {
                roll -= Math.Max(0, drop.weight);
                if (roll < 0)
                {
                    results.Add(drop);
                    return;
                }
            }
        }

        /// <summary>
        /// FNV-1a of the text's UTF-8 bytes: unlike string.GetHashCode, the same in every process.
        /// </summary>
        private static int StableHash(string text)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(text ?? ""))
            {
                hash = (hash ^ b) * 16777619;
            }
            return (int)hash;
        }
    }
}
