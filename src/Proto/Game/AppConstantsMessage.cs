/*
 * Carries the game's tuning values as one protobuf-net contract, read and written through
 * ProtobufMessage's Serialize and Deserialize. Each ProtoMember tag, not the property name or its
 * order, fixes where a value sits in the bytes. Renaming a property therefore keeps earlier data
 * readable, while changing or reusing a tag does not. The dictionary and lists start empty, so
 * bytes that lack them still give an empty collection instead of null.
 */
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The game's constants.
    /// </summary>
    [ProtoContract]
    public class AppConstantsMessage : ProtobufMessage
    {
        /// <summary>
        /// Tags run from 1 to 44 without gaps. A new constant should take the next free tag, 45, so
        /// that earlier bytes still map to the same properties.
        /// </summary>
        [ProtoMember(1)] public string NotificationHeader { get; set; }
        [ProtoMember(2)] public int FTUETutorialId { get; set; }
        [ProtoMember(3)] public float MinCameraZoom { get; set; }
        [ProtoMember(4)] public float MaxCameraZoom { get; set; }
        [ProtoMember(5)] public int FastSimulationMinTimeElapsed { get; set; }
        [ProtoMember(6)] public bool FastSimulationDisabled { get; set; }
        [ProtoMember(7)] public float FastSimulationMultiplier { get; set; }
        [ProtoMember(8)] public float BaseNPCHappinessRating { get; set; }
        [ProtoMember(9)] public float MaxNPCHappinessRating { get; set; }
        [ProtoMember(10)] public float BaseNPCSpawnFrequency { get; set; }
        [ProtoMember(11)] public float MaxNPCSpawnFrequency { get; set; }
        [ProtoMember(12)] public float MaxAvatarWaitTime { get; set; }
        [ProtoMember(13)] public float AvatarStepSize { get; set; }
        [ProtoMember(14)] public float AvatarStepFrequency { get; set; }
        [ProtoMember(15)] public int OrdersetItemId { get; set; }
        [ProtoMember(16)] public int OrdersetTimeout { get; set; }
        [ProtoMember(17)] public int OrdersetCooldownFavorCost { get; set; }
        [ProtoMember(18)] public int OrdersetRefreshCost { get; set; }
        [ProtoMember(19)] public float OrdersetSingleOrderFavorCostMultiplier { get; set; }
        [ProtoMember(20)] public int OrderSetPrizeShopCategoryIndex { get; set; }
        /// <summary>
        /// Reading bytes into an instance that already holds entries adds the new entries to this
        /// dictionary rather than replacing it. Reading two payloads into one message therefore
        /// merges their schedules.
        /// </summary>
        [ProtoMember(21)] public Dictionary<int, int> EatingTimeSchedule { get; set; } = new Dictionary<int, int>();
        [ProtoMember(22)] public bool IsFacebookSupported { get; set; }
        [ProtoMember(23)] public int FacebookMaximumRequests { get; set; }
        [ProtoMember(24)] public int FacebookFriendListPageExpirationTime { get; set; }
        [ProtoMember(25)] public int FbTimeLimitPerRequest { get; set; }
        [ProtoMember(26)] public int SocialPointsItemId { get; set; }
        [ProtoMember(27)] public int FacebookInitialLoginBonusFavor { get; set; }
        [ProtoMember(28)] public long OrderBoardSubmitSlotCooldown { get; set; }
        [ProtoMember(29)] public long OrderBoardDiscardSlotCooldown { get; set; }
        [ProtoMember(30)] public int OrderBoardSpeedupSubmitFavorCost { get; set; }
        [ProtoMember(31)] public int OrderBoardSpeedupDiscardFavorCost { get; set; }
        [ProtoMember(32)] public int OrderboardTutorialId { get; set; }
        /// <summary>
        /// Reading bytes into an already filled message appends to this list, so the same id can
        /// then appear twice. Reading into a fresh message avoids this.
        /// </summary>
        [ProtoMember(33)] public List<int> NotificationSpecialCustomersIds { get; set; } = new List<int>();
        [ProtoMember(34)] public int DefaultCustomerArrivalProbablity { get; set; }
        [ProtoMember(35)] public int OrdersetSurfaceMinLevel { get; set; }
        [ProtoMember(36)] public long OrderSetExpireNotificationWarningTime { get; set; }
        [ProtoMember(37)] public int TimedOrderTutorialId { get; set; }
        [ProtoMember(38)] public long PreAuthNotificationSurfaceElapsed { get; set; }
        /// <summary>
        /// This list also appends on a repeated read into the same instance, like the list above.
        /// </summary>
        [ProtoMember(39)] public List<int> PreAuthNotificationLevelSchedule { get; set; } = new List<int>();
        [ProtoMember(40)] public int PreAuthNotificationMinLevel { get; set; }
        [ProtoMember(41)] public float MaxStorageCapacityBeforeDiscard { get; set; }
        [ProtoMember(42)] public int LootCustomerEatingTime { get; set; }
        [ProtoMember(43)] public bool ReplaceTooltipWithVisibleQuestTitle { get; set; }
        [ProtoMember(44)] public int NumRewardedIngredient { get; set; }
    }
}
