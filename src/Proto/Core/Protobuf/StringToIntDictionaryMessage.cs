using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// A dictionary of ints by string.
    /// </summary>
    [ProtoContract]
    public class StringToIntDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<string, int> data = new Dictionary<string, int>();
    }
}
