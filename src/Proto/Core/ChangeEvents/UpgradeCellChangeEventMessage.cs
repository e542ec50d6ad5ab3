using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// Replaces the item of a cell with its upgrade; the upgrade's parts are consumed.
    /// </summary>
    [ProtoContract]
    public class UpgradeCellChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;
        [ProtoMember(3)] public int upgradedItemId;

        public UpgradeCellChangeEventMessage()
        {
        }

        public UpgradeCellChangeEventMessage(ulong cellId, int upgradedItemId)
        {
            this.cellId = cellId;
            this.upgradedItemId = upgradedItemId;
        }
    }
}
