using System.Collections.Generic;
using Belsavel.OrderEntityComponentSystem;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's timed order set: its orders, the rewards shown, the texts of its guide and of its
    /// locked board, and its reward and timer components.
    /// </summary>
    [ProtoContract]
    public class AppTimedOrdersetMessage : ProtobufMessage
    {
        [ProtoMember(1)] public List<AppTimedOrderMessage> orders = new List<AppTimedOrderMessage>();
        [ProtoMember(2)] public List<string> lootRewardIcons = new List<string>();
        [ProtoMember(3)] public string lockedMessageHeader;
        [ProtoMember(4)] public string lockedMessageDescription;
        [ProtoMember(5)] public string guideImageName;
        [ProtoMember(6)] public string guideName;
        [ProtoMember(7)] public string guideInfoDescription;
        [ProtoMember(8)] public int scheduleIndex;
        [ProtoMember(9, IsRequired = true)] public RewardComponentMessage rewardComponentMessage = new RewardComponentMessage();
        [ProtoMember(10, IsRequired = true)] public AppTimerComponentMessage AppTimerComponentMessage = new AppTimerComponentMessage();
    }
}
