/*
 * A protobuf contract holding three counts, tagged 1 to 3, of coins, experience and favor that a
 * completed order pays out.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// What delivering an order earns.
    /// </summary>
    [ProtoContract]
    public class SingleOrderRewardMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int coinCount;
        [ProtoMember(2)] public int expCount;
        [ProtoMember(3)] public int favorCount;
    }
}
