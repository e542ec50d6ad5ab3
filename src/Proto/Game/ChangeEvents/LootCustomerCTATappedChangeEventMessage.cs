using UnityEngine;
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// The player tapped the call-to-action of a special (loot) customer. dropPosition is where the
    /// loot appears on the client; it is not sent.
    /// </summary>
    [ProtoContract]
    public class LootCustomerCTATappedChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int lootCustomerItemId;

        public Vector3 dropPosition;

        public LootCustomerCTATappedChangeEventMessage()
        {
        }

        public LootCustomerCTATappedChangeEventMessage(int lootCustomerItemId)
        {
            this.lootCustomerItemId = lootCustomerItemId;
        }
    }
}
