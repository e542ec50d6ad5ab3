using System.Collections.Generic;
using Belsavel.Core.GameContext;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's data: level, happiness, the items unlocked ahead of their level (item id strings),
    /// when the last fast simulation ran (seconds as TimeUtils.Now), experience, and the balance of
    /// each currency (CurrencyManager).
    /// </summary>
    [ProtoContract]
    public class AppUserInfoMessage : ProtobufMessage, IUserInfoMessage
    {
        [ProtoMember(1)] public int Level { get; set; }
        [ProtoMember(2)] public int Happiness { get; set; }
        [ProtoMember(3)] public List<string> UnlockedItems { get; set; } = new List<string>();
        [ProtoMember(4)] public long lastFastSimulationTime;
        [ProtoMember(5)] public int Experience { get; set; }
        [ProtoMember(6)] public int Coins { get; set; }
        [ProtoMember(7)] public int Gems { get; set; }
        [ProtoMember(8)] public int Foodlist3 { get; set; }
        /// <summary>The crafts the player learns or learned, with the time each learning ends.</summary>
        [ProtoMember(9)] public Dictionary<int, long> discoveries = new Dictionary<int, long>();
    }
}
