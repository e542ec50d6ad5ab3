using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderBoard
{
    /// <summary>
    /// API request: refill the queue of order board tickets. blocking tells that the player waits for the answer.
    /// </summary>
    [ProtoContract]
    public class OrderBoardUpdateTicketsMessage : SelfDescribingProtobufMessage
    {
        [ProtoMember(1)] public bool blocking;

        public OrderBoardUpdateTicketsMessage()
        {
        }

        public OrderBoardUpdateTicketsMessage(bool blocking)
        {
            this.blocking = blocking;
        }
    }
}
