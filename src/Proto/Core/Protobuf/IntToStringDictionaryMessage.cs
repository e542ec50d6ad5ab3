using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// A dictionary of strings by int, for example a value per level.
    /// </summary>
    [ProtoContract]
    public class IntToStringDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, string> data = new Dictionary<int, string>();
    }
}
