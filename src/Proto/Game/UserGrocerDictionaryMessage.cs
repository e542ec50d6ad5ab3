using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's grocers, by the grocer's base item id.
    /// </summary>
    [ProtoContract]
    public class UserGrocerDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, UserGrocerMessage> data = new Dictionary<int, UserGrocerMessage>();
    }
}
