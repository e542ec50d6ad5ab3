using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
    /// <summary>
    /// A quest: its title, icon and the texts of its views, its tasks and reward. A quest with a
    /// parent follows it in a chain; one with a duration expires that many seconds after it starts;
    /// a lastChanceCost in gems buys an expired quest's reward.
    /// </summary>
    [ProtoContract]
    public class QuestMessage : ProtobufMessage
    {
        [ProtoMember(1)] public string title;
        [ProtoMember(2)] public string icon;
        [ProtoMember(3)] public DetailsViewMessage detailsView;
        [ProtoMember(4)] public ExpirationViewMessage expirationView;
        [ProtoMember(5)] public List<QuestTaskMessage> tasks = new List<QuestTaskMessage>();
        [ProtoMember(6)] public RewardMessage reward;
        [ProtoMember(7)] public int parentQuestId;
        [ProtoMember(8)] public long duration;
        [ProtoMember(9)] public int lastChanceCost;
    }
}
