using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting
{
    /// <summary>
    /// The stages of cooking.
    /// </summary>
    [ProtoContract]
    public class CookingStageDictionaryMessage : ProtobufMessage
    {
    }
}
