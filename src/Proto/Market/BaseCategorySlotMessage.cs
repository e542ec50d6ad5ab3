using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Market
{
    /// <summary>
    /// The data every shop category slot has: its image, name and the item categories it shows.
    /// </summary>
    [ProtoContract]
    public class BaseCategorySlotMessage : ProtobufMessage
    {
        [ProtoMember(1)] public string image;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public int[] category = new int[0];
    }
}
