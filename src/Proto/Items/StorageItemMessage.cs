using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
    /// <summary>
    /// The storage an item gives, for example a storage upgrade.
    /// </summary>
    [ProtoContract]
    public class StorageItemMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int capacity;
    }
}
