using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
    /// <summary>
    /// The data every item has.
    /// </summary>
    [ProtoContract]
    public class BaseItemMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int itemId;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public int quantity;

        /// <summary>
        /// How many units one item stands for; an item without a quantity counts as one.
        /// </summary>
        public int GetQuantity()
        {
            return quantity > 0 ? quantity : 1;
        }
    }
}
