using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The data of an appliance item. _applianceType holds an ApplianceType value (read through
    /// GetApplianceType()); applianceCookLabelKey is the string key of its cooking label.
    /// </summary>
    [ProtoContract]
    public class ApplianceItemMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int _applianceType;
        [ProtoMember(2)] public string applianceCookLabelKey;
    }
}
