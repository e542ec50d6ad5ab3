using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// A dictionary of ints by int, for example a value per level.
    /// </summary>
    [ProtoContract]
    public class IntToIntDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, int> data = new Dictionary<int, int>();
    }
}
