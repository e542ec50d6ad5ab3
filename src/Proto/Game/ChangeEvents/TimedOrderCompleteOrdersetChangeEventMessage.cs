using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// The timed order set was delivered. lootDrops counts the loot drop ids picked with the hash (the event time).
    /// </summary>
    [ProtoContract]
    public class TimedOrderCompleteOrdersetChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public Dictionary<int, int> lootDrops;
        [ProtoMember(3)] public string hash;

        public void Initialize(Dictionary<int, int> lootDrops, string hash)
        {
            this.lootDrops = lootDrops;
            this.hash = hash;
        }
    }
}
