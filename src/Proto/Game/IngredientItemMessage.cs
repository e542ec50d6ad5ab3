using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The data of an ingredient: the grocer types that sell it (a mask of grocer types), and the
    /// restock time (seconds) and its gem cost.
    /// </summary>
    [ProtoContract]
    public class IngredientItemMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int IngredientTypeMask { get; set; }
        [ProtoMember(2)] public int BuildMaturity { get; set; }
        [ProtoMember(3)] public int BuildFertilizeCost { get; set; }
    }
}
