using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard.ChangeEvents
{
    /// <summary>
    /// Delivers the order in a slot. lootDrops counts the loot drop ids picked with the hash; ticketId
    /// is the ticket that moves into the slot next.
    /// </summary>
    [ProtoContract]
    public class OrderBoardCompleteOrderChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int slotId;
        [ProtoMember(3)] public string ticketId;
        [ProtoMember(4)] public Dictionary<int, int> lootDrops;
        [ProtoMember(5)] public string hash;

        public void Initialize(int slotId, string ticketId, Dictionary<int, int> lootDrops, string hash)
        {
            this.slotId = slotId;
            this.ticketId = ticketId;
            this.lootDrops = lootDrops;
            this.hash = hash;
        }
    }
}
