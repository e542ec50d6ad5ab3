using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's stock at one grocer, by ingredient item id.
    /// </summary>
    [ProtoContract]
    public class UserGrocerMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, UserGrocerItemMessage> data = new Dictionary<int, UserGrocerItemMessage>();
    }
}
