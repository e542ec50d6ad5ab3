using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// Finishes the building timer of a cell at once for gems (the prorated fertilize cost).
    /// </summary>
    [ProtoContract]
    public class FertilizeBuildingChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public ulong cellId;
        [ProtoMember(3)] public int gems;

        public FertilizeBuildingChangeEventMessage()
        {
        }

        public FertilizeBuildingChangeEventMessage(ulong cellId, int gems)
        {
            this.cellId = cellId;
            this.gems = gems;
        }
    }
}
