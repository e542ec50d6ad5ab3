using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The value pack on offer: the store product (and the one it replaces, to show the old price), its
    /// discount in percent, its items, its icon, and when the offer ends (seconds as TimeUtils.Now).
    /// </summary>
    [ProtoContract]
    public class ValuePackMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int endTime;
        [ProtoMember(2)] public int discount;
        [ProtoMember(3)] public string iconImage;
        [ProtoMember(4)] public string productId;
        [ProtoMember(5)] public string oldProductId;
        [ProtoMember(6)] public List<ValuePackItemMessage> valuePackItems = new List<ValuePackItemMessage>();
    }
}
