using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting
{
    /// <summary>
    /// The data every craft has. maturity is the crafting time in seconds, fertilizeCost the gem price
    /// of finishing it at once; releaseEndTime (seconds as TimeUtils.Now) ends a limited time craft, 0 for none.
    /// </summary>
    [ProtoContract]
    public class BaseCraftMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int craftId;
        [ProtoMember(2)] public int minLevel;
        [ProtoMember(3)] public int maturity;
        [ProtoMember(4)] public int fertilizeCost;
        [ProtoMember(5)] public long releaseEndTime;
        [ProtoMember(6)] public List<CraftPartMessage> parts = new List<CraftPartMessage>();
        [ProtoMember(7)] public CraftProductMessage product;
    }
}
