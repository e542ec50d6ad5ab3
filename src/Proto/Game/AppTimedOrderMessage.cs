using Belsavel.OrderEntityComponentSystem;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// One order of a timed order set.
    /// </summary>
    [ProtoContract]
    public class AppTimedOrderMessage : ProtobufMessage
    {
        [ProtoMember(1, IsRequired = true)] public ItemRequirementComponentMessage itemRequirementComponentMessage = new ItemRequirementComponentMessage();
    }
}
