using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// Buys every missing part of a construction for gems. source says which feature bought them
    /// (AppBuyAllItemsChangeEventSource), targetItemId the item being built or upgraded (0 for none);
    /// the part list fills gemCost, parts (part item id to count bought) and coins (the coins bought
    /// when the construction's coin cost is short).
    /// </summary>
    [ProtoContract]
    public class BuyAllItemsChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int source;
        [ProtoMember(3)] public int targetItemId;
        [ProtoMember(4)] public int gemCost;
        [ProtoMember(5)] public Dictionary<int, int> parts;
        [ProtoMember(6)] public int coins;

        public BuyAllItemsChangeEventMessage()
        {
        }

        public BuyAllItemsChangeEventMessage(int source, int targetItemId)
        {
            this.source = source;
            this.targetItemId = targetItemId;
        }
    }
}
