using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Quests
{
    /// <summary>
    /// A quest: its title, icon and the texts of its views.
    /// </summary>
    [ProtoContract]
    public class QuestMessage : ProtobufMessage
    {
        [ProtoMember(1)] public string title;
        [ProtoMember(2)] public string icon;
        [ProtoMember(3)] public DetailsViewMessage detailsView;
        [ProtoMember(4)] public ExpirationViewMessage expirationView;
    }
}
