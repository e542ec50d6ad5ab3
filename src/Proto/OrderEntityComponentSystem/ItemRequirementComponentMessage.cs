using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.OrderEntityComponentSystem
{
    /// <summary>
    /// The items an order asks for.
    /// </summary>
    [ProtoContract]
    public class ItemRequirementComponentMessage : ProtobufMessage
    {
        [ProtoMember(1)] public List<ItemRequirementMessage> requirements = new List<ItemRequirementMessage>();
    }
}
