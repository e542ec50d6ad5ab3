using System.Collections.Generic;
using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// The game's constants, from the "AppConstants" key.
    /// </summary>
    public class AppConstants : GameContextModel<AppConstantsMessage, AppConstants>
    {
        /// <summary>
        /// The title of the game's local notifications.
        /// </summary>
        public string NotificationHeader
        {
            get { return Data.NotificationHeader; }
        }

        /// <summary>
        /// The first-time user experience's tutorial, played at start until the player completes it.
        /// </summary>
        public int FTUETutorialId
        {
            get { return Data.FTUETutorialId; }
        }

        /// <summary>
        /// The camera's lowest and highest height (its zoom limits).
        /// </summary>
        public float MinCameraZoom
        {
            get { return Data.MinCameraZoom; }
        }

        public float MaxCameraZoom
        {
            get { return Data.MaxCameraZoom; }
        }

        /// <summary>
        /// Seconds away from the game below which no earnings are simulated.
        /// </summary>
        public int FastSimulationMinTimeElapsed
        {
            get { return Data.FastSimulationMinTimeElapsed; }
        }

        /// <summary>
        /// Turns the simulated earnings off.
        /// </summary>
        public bool FastSimulationDisabled
        {
            get { return Data.FastSimulationDisabled; }
        }

        /// <summary>
        /// Scales the simulated customers; 0 or less leaves them as estimated.
        /// </summary>
        public float FastSimulationMultiplier
        {
            get { return Data.FastSimulationMultiplier; }
        }

        /// <summary>
        /// The happiness at which customers come every BaseNPCSpawnFrequency seconds.
        /// </summary>
        public float BaseNPCHappinessRating
        {
            get { return Data.BaseNPCHappinessRating; }
        }

        /// <summary>
        /// The happiness at which customers come every MaxNPCSpawnFrequency seconds.
        /// </summary>
        public float MaxNPCHappinessRating
        {
            get { return Data.MaxNPCHappinessRating; }
        }

        /// <summary>
        /// Seconds between customers at the base happiness.
        /// </summary>
        public float BaseNPCSpawnFrequency
        {
            get { return Data.BaseNPCSpawnFrequency; }
        }

        /// <summary>
        /// Seconds between customers at the highest happiness.
        /// </summary>
        public float MaxNPCSpawnFrequency
        {
            get { return Data.MaxNPCSpawnFrequency; }
        }

        /// <summary>
        /// Seconds a special customer eats.
        /// </summary>
        public int LootCustomerEatingTime
        {
            get { return Data.LootCustomerEatingTime; }
        }

        /// <summary>
        /// A craft locked by a quest names the quest the player sees instead of the locking one.
        /// </summary>
        public bool ReplaceTooltipWithVisibleQuestTitle
        {
            get { return Data.ReplaceTooltipWithVisibleQuestTitle; }
        }

        /// <summary>
        /// Seconds a customer waits for food at most.
        /// </summary>
        public float MaxAvatarWaitTime
        {
            get { return Data.MaxAvatarWaitTime; }
        }

        /// <summary>
        /// How far a customer walks in one step, and how many steps a second.
        /// </summary>
        public float AvatarStepSize
        {
            get { return Data.AvatarStepSize; }
        }

        public float AvatarStepFrequency
        {
            get { return Data.AvatarStepFrequency; }
        }

        /// <summary>
        /// The timed order set's board item.
        /// </summary>
        public int OrdersetItemId
        {
            get { return Data.OrdersetItemId; }
        }

        /// <summary>
        /// Seconds an order set runs, and the cooldown after one expires or is delivered.
        /// </summary>
        public int OrdersetTimeout
        {
            get { return Data.OrdersetTimeout; }
        }

        /// <summary>
        /// Gems that skip a whole cooldown (prorated to the time left).
        /// </summary>
        public int OrdersetCooldownFavorCost
        {
            get { return Data.OrdersetCooldownFavorCost; }
        }

        /// <summary>
        /// Gems for new orders.
        /// </summary>
        public int OrdersetRefreshCost
        {
            get { return Data.OrdersetRefreshCost; }
        }

        /// <summary>
        /// Scales the gem price of finishing one order.
        /// </summary>
        public float OrdersetSingleOrderFavorCostMultiplier
        {
            get { return Data.OrdersetSingleOrderFavorCostMultiplier; }
        }

        /// <summary>
        /// The shop category that shows the order set's prizes.
        /// </summary>
        public int OrderSetPrizeShopCategoryIndex
        {
            get { return Data.OrderSetPrizeShopCategoryIndex; }
        }

        /// <summary>
        /// The level from which the locked timed order board shows how it unlocks.
        /// </summary>
        public int OrdersetSurfaceMinLevel
        {
            get { return Data.OrdersetSurfaceMinLevel; }
        }

        /// <summary>
        /// Seconds before a set runs out at which the player is reminded.
        /// </summary>
        public long OrderSetExpireNotificationWarningTime
        {
            get { return Data.OrderSetExpireNotificationWarningTime; }
        }

        /// <summary>
        /// The tutorial played at the first tap on the ready board (0: none).
        /// </summary>
        public int TimedOrderTutorialId
        {
            get { return Data.TimedOrderTutorialId; }
        }

        /// <summary>
        /// Seconds a customer eats, by the player's level.
        /// </summary>
        public LevelValueSchedule EatingTimeSchedule
        {
            get { return new LevelValueSchedule(Data.EatingTimeSchedule); }
        }

        /// <summary>
        /// Whether friends can be invited through the social network.
        /// </summary>
        public bool IsFacebookSupported
        {
            get { return Data.IsFacebookSupported; }
        }

        /// <summary>
        /// How many friends one send of requests reaches at most.
        /// </summary>
        public int FacebookMaximumRequests
        {
            get { return Data.FacebookMaximumRequests; }
        }

        /// <summary>
        /// Seconds the invite dialog keeps its page of preselected friends; then it starts again
        /// from the first friends.
        /// </summary>
        public int FacebookFriendListPageExpirationTime
        {
            get { return Data.FacebookFriendListPageExpirationTime; }
        }

        /// <summary>
        /// Seconds a friend has to take a gift request.
        /// </summary>
        public int FbTimeLimitPerRequest
        {
            get { return Data.FbTimeLimitPerRequest; }
        }

        /// <summary>
        /// The item that friends give each other, counted on the HUD.
        /// </summary>
        public int SocialPointsItemId
        {
            get { return Data.SocialPointsItemId; }
        }

        /// <summary>
        /// Gems for the player's first login to the social network.
        /// </summary>
        public int FacebookInitialLoginBonusFavor
        {
            get { return Data.FacebookInitialLoginBonusFavor; }
        }

        /// <summary>
        /// Seconds an order board slot cools after its order is delivered, or thrown away.
        /// </summary>
        public long OrderBoardSubmitSlotCooldown
        {
            get { return Data.OrderBoardSubmitSlotCooldown; }
        }

        public long OrderBoardDiscardSlotCooldown
        {
            get { return Data.OrderBoardDiscardSlotCooldown; }
        }

        /// <summary>
        /// Gems that skip a whole cooldown after a delivery, or after a discard (prorated to the time left).
        /// </summary>
        public int OrderBoardSpeedupSubmitFavorCost
        {
            get { return Data.OrderBoardSpeedupSubmitFavorCost; }
        }

        public int OrderBoardSpeedupDiscardFavorCost
        {
            get { return Data.OrderBoardSpeedupDiscardFavorCost; }
        }

        /// <summary>
        /// The tutorial that the first tap on the order board plays; 0 for none.
        /// </summary>
        public int OrderboardTutorialId
        {
            get { return Data.OrderboardTutorialId; }
        }

        /// <summary>
        /// The special customers whose return the local notifications announce.
        /// </summary>
        public IEnumerable<int> NotificationSpecialCustomersIds
        {
            get { return Data.NotificationSpecialCustomersIds; }
        }

        /// <summary>
        /// The weight of an ordinary customer against the special customers' arrival weights.
        /// </summary>
        public int DefaultCustomerArrivalProbablity
        {
            get { return Data.DefaultCustomerArrivalProbablity; }
        }

        /// <summary>
        /// Seconds that must pass after the notification pre-permission prompt before it shows again.
        /// </summary>
        public long PreAuthNotificationSurfaceElapsed
        {
            get { return Data.PreAuthNotificationSurfaceElapsed; }
        }

        /// <summary>
        /// The levels whose level-up offers the pre-permission prompt, and the level from which
        /// every level-up past the schedule offers it.
        /// </summary>
        public int[] PreAuthNotificationLevelSchedule
        {
            get { return Data.PreAuthNotificationLevelSchedule.ToArray(); }
        }

        public int PreAuthNotificationMinLevel
        {
            get { return Data.PreAuthNotificationMinLevel; }
        }

        /// <summary>
        /// The share of the pantry's capacity in use (0 to 1) from which stored items can be thrown away.
        /// </summary>
        public float MaxStorageCapacityBeforeDiscard
        {
            get { return Data.MaxStorageCapacityBeforeDiscard; }
        }

        /// <summary>
        /// How many of an ingredient the player gets with its unlock at a grocer.
        /// </summary>
        public int NumRewardedIngredient
        {
            get { return Data.NumRewardedIngredient; }
        }
    }
}