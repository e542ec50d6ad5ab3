using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's stock of one ingredient at a grocer: the units bought since the last restock, and
    /// when the restock started (seconds as TimeUtils.Now, 0 for none).
    /// </summary>
    [ProtoContract]
    public class UserGrocerItemMessage : ProtobufMessage
    {
        [ProtoMember(1)] public long lastRestockTime;
        [ProtoMember(2)] public int inventoryUsed;
    }
}
