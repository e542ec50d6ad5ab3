using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// API request: a new timed order set.
    /// </summary>
    [ProtoContract]
    public class TimedOrderRequestOrderMessage : SelfDescribingProtobufMessage
    {
    }
}
