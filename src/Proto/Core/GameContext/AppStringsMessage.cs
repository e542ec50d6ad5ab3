using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
    /// <summary>
    /// The game's texts, by string key.
    /// </summary>
    [ProtoContract]
    public class AppStringsMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<string, string> data = new Dictionary<string, string>();
    }
}
