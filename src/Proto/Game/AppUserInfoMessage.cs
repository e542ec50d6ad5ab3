using System.Collections.Generic;
using Belsavel.Core.GameContext;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's data: level, happiness, the items unlocked ahead of their level (item id strings), and
    /// when the last fast simulation ran (seconds as TimeUtils.Now).
    /// </summary>
    [ProtoContract]
    public class AppUserInfoMessage : ProtobufMessage, IUserInfoMessage
    {
        [ProtoMember(1)] public int Level { get; set; }
        [ProtoMember(2)] public int Happiness { get; set; }
        [ProtoMember(3)] public List<string> UnlockedItems { get; set; } = new List<string>();
        [ProtoMember(4)] public long lastFastSimulationTime;
    }
}
